/*
 * Draws a 3D scene through a Direct3D 9 device held by the RenderHost base class, adding a camera,
 * projection setup, line and screen-space text drawing, and a ray–triangle test. When the device
 * is created, OnDeviceCreated turns on depth testing and unlit Gouraud shading, turns off culling
 * and sets a 60° perspective, and at each frame start the camera's view is refreshed. Factory
 * methods build grid, terrain and label objects tied to this renderer and queue them with the base
 * class for drawing. The many small internal static helpers each wrap one SlimDX call, taking
 * device, control or parameter objects as object and casting them with as.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Camera;
using Core2;
using Rendering2;
using SlimDX;
using SlimDX.Direct3D9;
using TerrainViewer;
using TextOverlay;
using VertexData;
using Font = SlimDX.Direct3D9.Font;
using Matrix = SlimDX.Matrix;
using Vector3 = SlimDX.Vector3;

namespace Rendering3 {

    public class SceneRenderer : RenderHost {

        #region 字段

        /// <summary>
        /// Assigned once in the constructor from this renderer's device; OnBeginFrame refreshes it
        /// through ReleaseModel each frame.
        /// </summary>
        private ViewCamera model;

        #endregion

        /// <summary>
        /// The camera is made here: only this class can set it, and every frame reads it.
        /// </summary>
        public SceneRenderer(Control control)
            : base(control) {

            SetModel(new ViewCamera(GetDevice()));
        }

        #region 属性

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        public ViewCamera GetModel() {

            return model;
        }

        #endregion

        #region 方法

        [MethodImpl(MethodImplOptions.NoInlining), SpecialName]
        private void SetModel(ViewCamera value) {

            model = value;
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnDeviceCreated() {

            // Depth testing is on so nearer geometry hides farther geometry; lighting is off so
            // vertex colors such as ColoredVertex.Argb are used directly; culling is off so
            // triangles of either winding are drawn.
            SetRenderStateBool(GetDevice(), RenderState.ZEnable, true);
            SetRenderStateBool(GetDevice(), RenderState.Lighting, false);
            SetRenderStateValue(GetDevice(), RenderState.CullMode, (int)Cull.None);
            SetRenderStateValue(GetDevice(), RenderState.ShadeMode, (int)ShadeMode.Gouraud);
            // π/3 is a 60° vertical field of view, and anything farther than 100 units is clipped
            // by the far plane.
            SetProjection((float)(Math.PI / 3), 100);
        }

        /// <summary>
        /// 设置透视投影变换。
        /// </summary>
        /// <param name="angle">纵向视野角度。</param>
        /// <param name="distance">远裁剪面的距离。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetProjection(float angle, float distance) {

            // Aspect ratio is back-buffer width over height, e.g. 800×600 gives 1.333; the float
            // cast avoids integer division, which would give 1. A zero height yields infinity or
            // NaN rather than an exception. The near plane is fixed at 1, so geometry closer than
            // one unit is clipped.
            SetTransform(GetDevice(), TransformState.Projection, CreatePerspective(
                angle, GetBackBufferWidth(presentParams) / (float)GetBackBufferHeight(presentParams), 1f, distance));
        }

        /// <summary>
        /// 使用指定的颜色呈现一条直线。
        /// </summary>
        /// <param name="start">直线的一个端点。</param>
        /// <param name="end">直线的另一个端点。</param>
        /// <param name="color">直线的颜色。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DrawQuad(Vector3 start, Vector3 end, Color4 color) {

            // Two vertices sharing one color make a single segment from start to end.
            var vertices = new ColoredVertex[2];

            vertices[0].PositionX = start.X;
            vertices[0].PositionY = start.Y;
            vertices[0].PositionZ = start.Z;
            vertices[0].Argb = color.ToArgb();
            vertices[1].PositionX = end.X;
            vertices[1].PositionY = end.Y;
            vertices[1].PositionZ = end.Z;
            vertices[1].Argb = color.ToArgb();
            // Antialiasing and the vertex format are set on every call, because DrawUserPrimitives
            // reads the vertex array using whatever format the device holds at that moment.
            SetRenderStateBool(GetDevice(), RenderState.MultisampleAntialias, true);
            SetVertexFormat(GetDevice(), GetVertexFormat());
            // LineList uses two vertices per primitive, so a count of 1 consumes both array
            // entries.
            GetDevice().DrawUserPrimitives(PrimitiveType.LineList, 1, vertices);
        }

        /// <summary>
        /// 计算射线和给定的三角形是否相交。
        /// </summary>
        /// <param name="origin">射线的始点。</param>
        /// <param name="direction">射线的方向。</param>
        /// <param name="vertex0">三角形的第一个顶点。</param>
        /// <param name="vertex1">三角形的第二个顶点。</param>
        /// <param name="vertex2">三角形的第三个顶点。</param>
        /// <param name="distance">从射线的始点到交点的距离。</param>
        /// <param name="u">交点的重心坐标的 U 坐标。</param>
        /// <param name="v">交点的重心坐标的 V 坐标。</param>
        /// <returns>射线是否和给定的三角形相交。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IntersectTriangle(Vector3 origin, Vector3 direction, Vector3 vertex0, Vector3 vertex1, Vector3 vertex2, out float distance, out float u, out float v) {

            // Both edges start at vertex0; pvec is reused for the determinant and for u.
            var edge1 = VectorSubtract(vertex1, vertex0);
            var edge2 = VectorSubtract(vertex2, vertex0);
            var pvec = VectorCross(direction, edge2);

            distance = 0;
            u = 0;
            v = 0;
            try {

                // det is the scalar triple product of the edges and direction; within 1e-6 of zero
                // the ray is parallel to the triangle plane and has no single hit. A negative det
                // is accepted, so both windings can be hit, matching the disabled culling.
                float det = VectorDot(edge1, pvec);
                if (det > -1e-6 && det < 1e-6) {

                    return false;
                }
                float invDet = 1 / det;
                var tvec = VectorSubtract(origin, vertex0);
                // u and v are the barycentric weights of vertex1 and vertex2, and a hit needs u ≥
                // 0, v ≥ 0 and u + v ≤ 1. Example: triangle (0,0,0),(1,0,0),(0,1,0), origin
                // (0.25,0.25,-1), direction (0,0,1) gives det = -1, u = 0.25, v = 0.25 and
                // distance = 1.
                u = VectorDot(tvec, pvec) * invDet;
                if (u < 0 || u > 1) {

                    return false;
                }
                var qvec = VectorCross(tvec, edge1);
                v = VectorDot(direction, qvec) * invDet;
                if (v < 0 || u + v > 1) {

                    return false;
                }
                // distance is in multiples of the direction's length, and its sign is not checked,
                // so a triangle behind the origin also returns true with a negative distance.
                distance = VectorDot(edge2, qvec) * invDet;
                return true;
            }
            catch (Exception) {
            }
            return false;
        }

        /// <summary>
        /// 创建网格覆盖层并将其加入呈现队列。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GridOverlayRenderer EnumerateItems() {

            // The grid overlay receives this renderer and goes onto RenderQueue; the caller gets
            // the same instance back to configure it.
            var renderer = new GridOverlayRenderer(this);
            RenderQueue.Enqueue(renderer);
            return renderer;
        }

        /// <summary>
        /// 创建地形视图并将其加入呈现队列。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TerrainView CreateHandle() {

            // Same pattern as the grid overlay: the view is bound to this renderer and queued on
            // RenderQueue.
            var view = new TerrainView(this);
            RenderQueue.Enqueue(view);
            return view;
        }

        /// <summary>
        /// 创建文字标签并将其加入呈现队列。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public OverlayLabel CreateBinding() {

            // Unlike the two factories above, the label receives the device rather than the
            // renderer and is queued through EnqueueJob instead of RenderQueue.
            var label = new OverlayLabel(GetDevice());
            EnqueueJob(label);
            return label;
        }

        /// <summary>
        /// 在特定的空间坐标处输出字符串。
        /// </summary>
        /// <param name="font">输出的字体。</param>
        /// <param name="position">输出位置的空间坐标。</param>
        /// <param name="color">字符颜色的 <see cref="int"/> 值表示。</param>
        /// <param name="text">输出的字符串。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DrawText(Font font, Vector3 position, int color, string text) {

            // World × View × Projection in this left-to-right order, as SlimDX matrices act on row
            // vectors, so the product maps position straight to clip space.
            Matrix transform = MultiplyMatrices(MultiplyMatrices(ReadTransform(GetDevice(), 
                TransformState.World), ReadTransform(GetDevice(), TransformState.View)),
                ReadTransform(GetDevice(), TransformState.Projection));
            // The viewport is the host control's width and height starting at (0,0), so screen X
            // and Y are pixel offsets within that control; the projected Z is not used.
            Vector3 screen = ProjectPoint(position, 0, 0, GetControlWidth2(hostControl), GetControlHeight2(hostControl), 0.1f, 1000, transform);
            // Screen coordinates are truncated to int, and a null sprite makes the font draw on
            // its own.
            DrawFontText(font, null, text, (int)screen.X, (int)screen.Y, color);
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnBeginFrame() {

            // Each time the base class begins a frame, the camera's UpdateView runs through
            // ReleaseModel.
            ReleaseModel(GetModel());
        }

        /// <summary>
        /// This and the following helpers cast their object arguments with as; an argument of
        /// another type becomes null and the member access then throws NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Result SetRenderStateBool(object device, RenderState state, bool value) {
            return (device as Device).SetRenderState(state, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Result SetRenderStateValue(object device, RenderState state, int value) {
            return (device as Device).SetRenderState(state, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetBackBufferWidth(object parameters) {
            return (parameters as PresentParameters).BackBufferWidth;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetBackBufferHeight(object parameters) {
            return (parameters as PresentParameters).BackBufferHeight;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Matrix CreatePerspective(float fieldOfView, float aspectRatio, float nearPlane, float farPlane) {
            return Matrix.PerspectiveFovLH(fieldOfView, aspectRatio, nearPlane, farPlane);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Result SetTransform(object device, TransformState state, Matrix value) {
            return (device as Device).SetTransform(state, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static VertexFormat GetVertexFormat() {
            return ColoredVertex.GetFormat();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetVertexFormat(object device, VertexFormat format) {
            (device as Device).VertexFormat = format;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Vector3 VectorSubtract(Vector3 left, Vector3 right) {
            return Vector3.Subtract(left, right);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Vector3 VectorCross(Vector3 left, Vector3 right) {
            return Vector3.Cross(left, right);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float VectorDot(Vector3 left, Vector3 right) {
            return Vector3.Dot(left, right);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Matrix ReadTransform(object device, TransformState state) {
            return (device as Device).GetTransform(state);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Matrix MultiplyMatrices(Matrix left, Matrix right) {
            return left * right;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetControlWidth2(object control) {
            return (control as Control).Width;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetControlHeight2(object control) {
            return (control as Control).Height;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Vector3 ProjectPoint(Vector3 vector, float x, float y, float width, 
            float height, float minZ, float maxZ, Matrix worldViewProjection) {

            return Vector3.Project(vector, x, y, width, height, minZ, maxZ, worldViewProjection);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int DrawFontText(object font, object sprite, object text, int x, int y, int color) {
            return (font as Font).DrawString(sprite as Sprite, text as string, x, y, color);
        }

        /// <summary>
        /// Casts to ViewCamera and calls UpdateView; OnBeginFrame has no other step.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ReleaseModel(object camera) {
            (camera as ViewCamera).UpdateView();
        }

        #endregion
    }
}

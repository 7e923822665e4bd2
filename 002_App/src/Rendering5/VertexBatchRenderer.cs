/*
 * Builds a line strip from screen-space colored points and draws it on a Direct3D 9 device.
 * AddVertex starts a new strip, AppendVertex extends it, and Render sends the whole list in one
 * draw call. AddVertex must run before AppendVertex or Render, because only AddVertex creates the
 * list. The device is held as an object, and each helper casts it back to Device.
 */
namespace Rendering5 {
    using SlimDX;
    using SlimDX.Direct3D9;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using VertexData2;
    using RenderJobs;

    /// <summary>
    ///     Renders a line strip of screen-space colored vertices.
    /// </summary>
    public partial class VertexBatchRenderer : IRenderable, IDisposable {
        private object device;

        /// <summary>
        /// The points of the current strip, in drawing order. AddVertex replaces this list and
        /// Dispose releases it.
        /// </summary>
        private List<ColoredVertex> vertices;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public VertexBatchRenderer(Device device) {
            ResetState();
            InitializeInstance(this);
            this.device = device;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddVertex(PointF point, Color4 color) {
            // A fresh list is made here, so every point from an earlier strip is dropped and each
            // AddVertex call begins a new strip.
            vertices = new List<ColoredVertex>();
            ColoredVertex vertex = default(ColoredVertex);
            vertex.X = point.X;
            vertex.Y = point.Y;
            vertex.Z = 0f;
            // Z of 0 with Rhw of 1 marks the vertex as already transformed, so X and Y are taken
            // as pixel positions.
            vertex.Rhw = 1f;
            vertex.Color = color.ToArgb();
            vertices.Add(vertex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AppendVertex(PointF point, Color4 color) {
            ColoredVertex vertex = default(ColoredVertex);
            vertex.X = point.X;
            vertex.Y = point.Y;
            vertex.Z = 0f;
            vertex.Rhw = 1f;
            vertex.Color = color.ToArgb();
            vertices.Add(vertex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Render() {
            // The vertex format is set and both shaders are cleared so the fixed-function pipeline
            // draws the points. A strip of N points gives N-1 segments, so 4 points draw 3 lines.
            SetVertexFormat(device, GetVertexFormat());
            SetVertexShader(device, null);
            SetPixelShader(device, null);
            ((Device)device).DrawUserPrimitives(PrimitiveType.LineStrip, GetVertexCount(vertices) - 1, (ColoredVertex[])ToVertexArray(vertices));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose() {
            if (vertices != null)
                ClearVertices(vertices);
            // After Dispose, both the list and the device reference are null, so drawing again
            // needs a new instance.
            vertices = null;
            device = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetState() => Diagnostics2.Bootstrapper.Initialize();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static VertexFormat GetVertexFormat() => ColoredVertex.GetFormat();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetVertexFormat(object a, VertexFormat b) => ((Device)a).VertexFormat = b;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetVertexShader(object a, object b) => ((Device)a).VertexShader = (VertexShader)b;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPixelShader(object a, object b) => ((Device)a).PixelShader = (PixelShader)b;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetVertexCount(object a) => ((List<ColoredVertex>)a).Count;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToVertexArray(object a) => ((List<ColoredVertex>)a).ToArray();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearVertices(object a) => ((List<ColoredVertex>)a).Clear();
        internal static void InitializeInstance(object a) { }
    }
}

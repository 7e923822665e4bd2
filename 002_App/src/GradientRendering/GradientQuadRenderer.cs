/*
 * Draws the outline of an axis-aligned rectangle in a single color on the Direct3D9 device given
 * at construction. Callers set Color, TopLeft and BottomRight, then call Render, which builds a
 * closed loop of vertices around the corners and draws it as a line strip. Dispose drops the
 * device reference, so Render must not run after it.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using VertexData2;
using SlimDX;
using SlimDX.Direct3D9;
using RenderJobs;

namespace GradientRendering
{
    public class GradientQuadRenderer : IRenderable, IDisposable
    {
        #region Variables

        /// <summary>
        /// Held as object and cast back to Device on each draw; after Dispose it is null, and the
        /// first device call in Render would throw NullReferenceException.
        /// </summary>
        private object device;
        private Color4 color;
        private PointF topLeft;
        private PointF bottomRight;

        #endregion


        #region Constructors

        /// <summary>
        /// Both corners start at the origin, so rendering before they are set draws a zero-size
        /// outline at (0,0).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GradientQuadRenderer(Device device)
        {
            this.device = device;
            Color = new Color4(System.Drawing.Color.Black);
            TopLeft = new PointF(0f, 0f);
            BottomRight = new PointF(0f, 0f);
        }

        #endregion

        #region Properties

        public Color4 Color
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return color; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { color = value; }
        }

        public PointF TopLeft
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return topLeft; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { topLeft = value; }
        }

        public PointF BottomRight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return bottomRight; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { bottomRight = value; }
        }

        #endregion


        #region Methods

        #region public

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Render()
        {
            // Corners go top-left, top-right, bottom-right, bottom-left. For TopLeft (10,20) and
            // BottomRight (50,40) the path is (10,20), (50,20), (50,40), (10,40), then back to
            // (10,20).
            var vertices = new ColoredVertex[5];
            vertices[0].X = TopLeft.X;
            vertices[0].Y = TopLeft.Y;
            vertices[0].Z = 0.0f;
            vertices[0].Rhw = 1.0f;
            vertices[0].Color = Color.ToArgb();
            vertices[1].X = BottomRight.X;
            vertices[1].Y = TopLeft.Y;
            vertices[1].Z = 0.0f;
            vertices[1].Rhw = 1.0f;
            vertices[1].Color = Color.ToArgb();
            vertices[2].X = BottomRight.X;
            vertices[2].Y = BottomRight.Y;
            vertices[2].Z = 0.0f;
            vertices[2].Rhw = 1.0f;
            vertices[2].Color = Color.ToArgb();
            vertices[3].X = TopLeft.X;
            vertices[3].Y = BottomRight.Y;
            vertices[3].Z = 0.0f;
            vertices[3].Rhw = 1.0f;
            vertices[3].Color = Color.ToArgb();
            // Repeating the first vertex closes the outline: a line strip of 4 segments needs 5
            // vertices, which is why the draw call below passes 4.
            vertices[4] = vertices[0];
            ((Device)device).VertexFormat = ColoredVertex.GetFormat();
            ((Device)device).DrawUserPrimitives(PrimitiveType.LineStrip, 4, vertices);
        }

        /// <summary>
        /// Only clears the reference; the Device itself is not disposed here and stays with its
        /// creator.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            device = null;
        }
        #endregion

        #endregion
    }
}

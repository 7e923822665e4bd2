/*
 * Draws a square on a Direct3D9 device, centred on Position with side length Size, filled with
 * BackColor and outlined in BorderColor. Render fills first and outlines second, so the border
 * lies on top of the fill. Each pass computes the same four corners from Position and Size and
 * sets the vertex format before its own draw call. Dispose drops the device reference, after which
 * Render cannot be used.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using VertexData2;
using SlimDX;
using SlimDX.Direct3D9;
using RenderJobs;

namespace QuadRendering
{
    public class QuadRenderer : IRenderable, IDisposable
    {
        #region Properties

        /// <summary>
        /// Fill color used by RenderBackground.
        /// </summary>
        public Color4 BackColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        #endregion


        #region Variables

        private object device;
        private PointF position;
        private Color4 borderColor;
        private float size;

        #endregion


        #region Constructors

        /// <summary>
        /// The defaults give a square one unit wide at the origin, white with a black border.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public QuadRenderer(Device device)
        {
            this.device = device;
            Position = new PointF(0f, 0f);
            BackColor = new Color4(Color.White);
            BorderColor = new Color4(Color.Black);
            Size = 1.0f;
        }

        #endregion


        #region Properties

        public PointF Position
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return position; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { position = value; }
        }

        public Color4 BorderColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return borderColor; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { borderColor = value; }
        }

        /// <summary>
        /// Full side length, not half: each corner lies Size/2 from Position on both axes. With
        /// Position (10,20) and Size 4, the square spans x from 8 to 12 and y from 18 to 22.
        /// </summary>
        public float Size
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return size; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { size = value; }
        }

        #endregion

        #region Methods

        #region public

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Render()
        {
            // The border must be drawn after the fill, or the background would cover it.
            RenderBackground();
            RenderBorder();
        }

        #endregion

        #region private

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RenderBorder()
        {
            // Corners run clockwise from top-left. The fifth vertex repeats the first, so the
            // 4-segment line strip closes the square.
            var vertices = new ColoredVertex[5];
            vertices[0].X = (Position.X - Size / 2f);
            vertices[0].Y = (Position.Y - Size / 2f);
            vertices[0].Z = 0.0f;
            vertices[0].Rhw = 1.0f;
            vertices[0].Color = BorderColor.ToArgb();
            vertices[1].X = (Position.X + Size / 2f);
            vertices[1].Y = (Position.Y - Size / 2f);
            vertices[1].Z = 0.0f;
            vertices[1].Rhw = 1.0f;
            vertices[1].Color = BorderColor.ToArgb();
            vertices[2].X = (Position.X + Size / 2f);
            vertices[2].Y = (Position.Y + Size / 2f);
            vertices[2].Z = 0.0f;
            vertices[2].Rhw = 1.0f;
            vertices[2].Color = BorderColor.ToArgb();
            vertices[3].X = (Position.X - Size / 2f);
            vertices[3].Y = (Position.Y + Size / 2f);
            vertices[3].Z = 0.0f;
            vertices[3].Rhw = 1.0f;
            vertices[3].Color = BorderColor.ToArgb();
            vertices[4] = vertices[0];
            ((Device)device).VertexFormat = ColoredVertex.GetFormat();
            ((Device)device).DrawUserPrimitives(PrimitiveType.LineStrip, 4, vertices);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RenderBackground()
        {
            // The order here is top-left, top-right, bottom-left, bottom-right. A triangle strip
            // of 2 triangles uses vertices 0-1-2 and 1-2-3, which together cover the square; the
            // border's clockwise order would leave part of it unfilled.
            var vertices = new ColoredVertex[4];
            vertices[0].X = (Position.X - Size / 2f);
            vertices[0].Y = (Position.Y - Size / 2f);
            vertices[0].Z = 0.0f;
            vertices[0].Rhw = 1.0f;
            vertices[0].Color = BackColor.ToArgb();
            vertices[1].X = (Position.X + Size / 2f);
            vertices[1].Y = (Position.Y - Size / 2f);
            vertices[1].Z = 0.0f;
            vertices[1].Rhw = 1.0f;
            vertices[1].Color = BackColor.ToArgb();
            vertices[2].X = (Position.X - Size / 2f);
            vertices[2].Y = (Position.Y + Size / 2f);
            vertices[2].Z = 0.0f;
            vertices[2].Rhw = 1.0f;
            vertices[2].Color = BackColor.ToArgb();
            vertices[3].X = (Position.X + Size / 2f);
            vertices[3].Y = (Position.Y + Size / 2f);
            vertices[3].Z = 0.0f;
            vertices[3].Rhw = 1.0f;
            vertices[3].Color = BackColor.ToArgb();
            ((Device)device).VertexFormat = ColoredVertex.GetFormat();
            ((Device)device).DrawUserPrimitives(PrimitiveType.TriangleStrip, 2, vertices);
        }
        #endregion

        /// <summary>
        /// Only clears the reference; the Device is not disposed here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            device = null;
        }

        #endregion
    }
}

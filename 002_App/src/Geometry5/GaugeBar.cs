/*
 * Draws one colored line segment from the top-left point to the bottom-right point. The setters
 * only store values, and Render reads them on every call, so a change appears on the next draw.
 * Dispose drops the device reference, so Render must not be called after it.
 */
using System;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using VertexData2;
using RenderJobs;

namespace Geometry5
{
    public class GaugeBar : IRenderable, IDisposable
    {
        Device device;
        PointF topLeft;
        PointF bottomRight;
        float fill;
        Color4 color;

        public PointF GetTopLeft() => topLeft;

        public void SetTopLeft(PointF value) => topLeft = value;

        public PointF GetBottomRight() => bottomRight;

        public void SetBottomRight(PointF value) => bottomRight = value;

        public float GetFill() => fill;

        public void SetFill(float value) => fill = value;

        public Color4 GetColor() => color;

        public void SetColor(Color4 value) => color = value;

        public GaugeBar(Device device)
        {
            this.device = device;
        }

        public void Render()
        {
            // Both ends get Z 0, Rhw 1 and the same packed ARGB color.
            ColoredVertex[] vertices = new ColoredVertex[2];
            vertices[0].X = GetTopLeft().X;
            vertices[0].Y = GetTopLeft().Y;
            vertices[0].Z = 0f;
            vertices[0].Rhw = 1f;
            vertices[0].Color = GetColor().ToArgb();
            vertices[1].X = GetBottomRight().X;
            vertices[1].Y = GetBottomRight().Y;
            vertices[1].Z = 0f;
            vertices[1].Rhw = 1f;
            vertices[1].Color = GetColor().ToArgb();
            // The vertex format must be set before the draw so the device reads the array as
            // ColoredVertex. The pair forms exactly the one primitive requested.
            device.VertexFormat = ColoredVertex.GetFormat();
            device.DrawUserPrimitives<ColoredVertex>(PrimitiveType.LineList, 1, vertices);
        }

        public void Dispose()
        {
            device = null;
        }
    }
}

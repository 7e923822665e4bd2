/*
 * Collects colored line segments into one vertex list and draws them all in a single LineList
 * call. AddLine appends two vertices per line, and Render leaves the list intact, so lines keep
 * accumulating across Render calls until Dispose empties the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using VertexData2;
using RenderJobs;

namespace Shaders
{
    public class VertexBatcher : IRenderable, IDisposable
    {
        readonly Device device;
        List<ColoredVertex> vertices;

        public VertexBatcher(Device device)
        {
            this.device = device;
        }

        public void AddLine(PointF start, PointF end, Color4 color)
        {
            // The list is created lazily, which also lets the batcher be reused after Dispose.
            if (vertices == null)
            {
                vertices = new List<ColoredVertex>();
            }

            ColoredVertex first = default(ColoredVertex);
            first.X = start.X;
            first.Y = start.Y;
            first.Z = 0f;
            first.Rhw = 1f;
            first.Color = color.ToArgb();
            vertices.Add(first);

            ColoredVertex second = default(ColoredVertex);
            second.X = end.X;
            second.Y = end.Y;
            second.Z = 0f;
            second.Rhw = 1f;
            second.Color = color.ToArgb();
            vertices.Add(second);
        }

        public void Render()
        {
            // Nothing has been added yet, or Dispose has run, so no draw call is issued.
            if (vertices == null)
            {
                return;
            }

            device.VertexFormat = ColoredVertex.GetFormat();
            // AddLine always adds vertices in pairs, so halving the count gives the line count:
            // three AddLine calls give six vertices and three lines.
            device.DrawUserPrimitives<ColoredVertex>(
                PrimitiveType.LineList, vertices.Count / 2,
                vertices.ToArray());
        }

        public void Dispose()
        {
            if (vertices != null)
            {
                vertices.Clear();
            }
            vertices = null;
        }
    }
}

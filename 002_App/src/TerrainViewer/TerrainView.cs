/*
 * Turns a height matrix into a colored terrain mesh spanning 32 by 32 world units and draws it
 * with Direct3D 9: blended triangles first, then an unblended grid of lines. Setting HeightMap is
 * the only thing that triggers a rebuild, which fills the vertex and base-color arrays, the
 * triangle indices and the line vertices. MinHeight, MaxHeight, IsWireframe and LineColor
 * therefore only take effect if set before HeightMap, and Render or ComputeFlowDirection need
 * HeightMap set first. ComputeFlowDirection marches a ray from the camera across the mesh to pick
 * a grid vertex, and SetVertexColor and CopyColorToVertex recolor single vertices or restore their
 * base color.
 */
namespace TerrainViewer
{
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using App.Graphing.Matrices;
    using Camera;
    using Core2;
    using Rendering3;
    using RenderJobs;
    using SlimDX;
    using SlimDX.Direct3D9;
    using Styles;
    using VertexData;

    public class TerrainView : IRenderable, IDisposable
    {
        /// <summary>
        /// Held as object and cast where used, to SceneRenderer for the camera model and to
        /// RenderHost for the device, so the instance passed in must satisfy both casts or they
        /// throw.
        /// </summary>
        private readonly object renderer;

        private MatrixWrapper heightMap;

        /// <summary>
        /// One vertex per matrix cell, stored row-major at row * Columns + column.
        /// </summary>
        private ColoredVertex[] vertices;

        private ColoredVertex[] lineVertices;

        private int[] indices;

        /// <summary>
        /// Base color of each vertex as computed by BuildVertices, in the same layout as vertices,
        /// so CopyColorToVertex can undo SetVertexColor.
        /// </summary>
        private Color4[] colors;

        private bool isWireframe;

        private double minHeight;

        private double maxHeight;

        private Color lineColor;

        public TerrainView(SceneRenderer renderer)
        {
            this.renderer = renderer;
            this.LineColor = Color.Black;
        }

        public MatrixWrapper HeightMap
        {
            get
            {
                return this.heightMap;
            }
            set
            {
                this.heightMap = value;
                this.Rebuild();
            }
        }

        public bool IsWireframe
        {
            get { return this.isWireframe; }
            set { this.isWireframe = value; }
        }

        public double MinHeight
        {
            get { return this.minHeight; }
            set { this.minHeight = value; }
        }

        public double MaxHeight
        {
            get { return this.maxHeight; }
            set { this.maxHeight = value; }
        }

        public Color LineColor
        {
            get { return this.lineColor; }
            set { this.lineColor = value; }
        }

        private float GetHeightAt(float x, float z)
        {
            // Heights are read from the built vertex positions, so this needs a prior rebuild and
            // includes their -0.1 shift.
            float cellWidth = 32f / this.HeightMap.Columns;
            float cellDepth = 32f / this.HeightMap.GetRowCount();
            if (x > 32f || x < 0f || z > 32f || z < 0f)
            {
                return 0f;
            }

            // Example: with 64 columns cellWidth is 0.5, so x = 10.3 falls in column 20.
            int column = (int)(x / cellWidth);
            int row = (int)(z / cellDepth);
            // Cells in the last column or row have no right or lower neighbour, so they report 0
            // like points off the terrain; x = 32 exactly gives column Columns and also lands
            // here.
            if (column < 0 || column >= this.HeightMap.Columns - 1)
            {
                return 0f;
            }

            if (row < 0 || row >= this.HeightMap.GetRowCount() - 1)
            {
                return 0f;
            }

            int columns = this.heightMap.Columns;
            // Averages the four corner heights of the cell rather than interpolating by position
            // inside it.
            return (this.vertices[row * columns + column].PositionY
                + this.vertices[row * columns + column + 1].PositionY
                + this.vertices[(row + 1) * columns + column].PositionY
                + this.vertices[(row + 1) * columns + column + 1].PositionY) / 4f;
        }

        private Vector3 GetCameraPosition()
        {
            object model = ((SceneRenderer)this.renderer).GetModel();
            return ((ViewCamera)model).ComputePosition();
        }

        private Device GetDevice()
        {
            return (Device)((RenderHost)this.renderer).GetDevice();
        }

        public CellStyle ComputeFlowDirection(Vector3 nearPoint, Vector3 farPoint)
        {
            float cellWidth = 32f / this.HeightMap.Columns;
            float cellDepth = 32f / this.HeightMap.GetRowCount();
            CellStyle cell = default(CellStyle);
            cell.SetEnabled(false);

            Vector3 direction = farPoint - this.GetCameraPosition();
            direction.Normalize();
            // Dividing by the horizontal length makes each step cover one world unit in the X-Z
            // plane whatever the slope; a normalized direction (0.6, -0.8, 0) becomes (1, -1.33,
            // 0).
            Vector3 step = direction * (1f / (float)System.Math.Sqrt(System.Math.Pow(direction.X, 2d) + System.Math.Pow(direction.Z, 2d)));
            Vector3 position = this.GetCameraPosition();
            float height = 0f;
            float previousHeight = 0f;

            while (true)
            {
                position = position + step;
                // Positive while the ray is above the terrain; off-terrain points count as ground
                // height 0.
                height = position.Y - this.GetHeightAt(position.X, position.Z);
                if (height < 0f)
                {
                    break;
                }

                // The ray has left the margin around the 0..32 area without hitting ground, so the
                // cell comes back still disabled.
                if (position.X < -40f || position.X > 80f || position.Z < -40f || position.Z > 80f)
                {
                    return cell;
                }

                previousHeight = height;
            }

            // Linear interpolation back to the crossing: height becomes the negative fraction of a
            // step to undo. Previous 0.3 above and now 0.1 below gives -0.1 / 0.4 = -0.25, a
            // quarter step back; if the first step is already below, previousHeight is 0 and the
            // fraction is -1.
            height /= previousHeight - height;
            step = step * height;
            Vector3 hit = position + step;
            // Converts world units into fractional grid indices.
            hit.X = hit.X / cellWidth;
            hit.Z = hit.Z / cellDepth;
            // Rounds to the nearest vertex, so 12.7 gives 13 and 12.3 gives 12; negative values
            // have a negative remainder and truncate toward zero before the clamping below.
            cell.Column = hit.X % 1f < 0.5f ? (int)hit.X : (int)hit.X + 1;
            cell.Row = hit.Z % 1f < 0.5f ? (int)hit.Z : (int)hit.Z + 1;

            if (cell.Column < 0)
            {
                cell.Column = 0;
            }

            if (cell.Column >= this.HeightMap.Columns)
            {
                cell.Column = this.HeightMap.Columns - 1;
            }

            if (cell.Row < 0)
            {
                cell.Row = 0;
            }

            if (cell.Row >= this.HeightMap.GetRowCount())
            {
                cell.Row = this.HeightMap.GetRowCount() - 1;
            }

            // Weight is the averaged height at the chosen vertex's world position, which is 0 on
            // the last row or column.
            cell.SetWeight(this.GetHeightAt(cell.Column * cellWidth, cell.Row * cellDepth));
            cell.SetEnabled(true);
            return cell;
        }

        public void CopyColorToVertex(int column, int row)
        {
            // Restores the base color saved in colors; unlike SetVertexColor it does not clamp, so
            // an out-of-range column wraps into the next row or runs off the array.
            this.vertices[row * this.HeightMap.Columns + column].Argb = this.colors[row * this.HeightMap.Columns + column].ToArgb();
        }

        public void SetVertexColor(int column, int row, Color4 color)
        {
            // Indices are clamped into the grid, so a position just outside still colors the
            // nearest edge vertex.
            if (row > this.HeightMap.GetRowCount() - 1)
            {
                row = this.HeightMap.GetRowCount() - 1;
            }

            if (column > this.HeightMap.Columns - 1)
            {
                column = this.HeightMap.Columns - 1;
            }

            if (row < 0)
            {
                row = 0;
            }

            if (column < 0)
            {
                column = 0;
            }

            this.vertices[row * this.HeightMap.Columns + column].Argb = color.ToArgb();
        }

        private void Rebuild()
        {
            // The three builders do not read each other's output; each reads only the height map
            // and the height and color settings.
            this.BuildVertices();
            this.BuildIndices();
            this.BuildGridLines();
        }

        private void BuildGridLines()
        {
            float cellWidth = 32f / this.HeightMap.Columns;
            float cellDepth = 32f / this.HeightMap.GetRowCount();
            // Maps MinHeight..MaxHeight onto 0..32, the same span as the grid; equal min and max
            // make the scale infinite.
            float heightScale = 32f / ((float)this.MaxHeight - (float)this.MinHeight);
            int count = this.HeightMap.GetRowCount() * this.HeightMap.Columns;
            // Sized for four vertices per cell, more than the 2 * (2 * rows * columns - rows -
            // columns) the loops write; the unwritten tail stays zeroed and Render still submits
            // the whole array.
            this.lineVertices = new ColoredVertex[count * 4];
            int index = 0;

            // First pass: one segment between each pair of vertically adjacent vertices in a
            // column, running along Z.
            for (int column = 0; column < this.HeightMap.Columns; column++)
            {
                for (int row = 0; row < this.HeightMap.GetRowCount() - 1; row++)
                {
                    this.lineVertices[index].PositionX = column * cellWidth;
                    // Offset by -0.05 against the surface's -0.1, so lines sit 0.05 above the
                    // triangles.
                    this.lineVertices[index].PositionY = heightScale * (float)(this.heightMap[row, column] - this.MinHeight) - 0.05f;
                    this.lineVertices[index].PositionZ = row * cellDepth;
                    this.lineVertices[index].Argb = this.LineColor.ToArgb();
                    this.lineVertices[index + 1].PositionX = column * cellWidth;
                    this.lineVertices[index + 1].PositionY = heightScale * (float)(this.heightMap[row + 1, column] - this.MinHeight) - 0.05f;
                    this.lineVertices[index + 1].PositionZ = (row + 1) * cellDepth;
                    this.lineVertices[index + 1].Argb = this.LineColor.ToArgb();
                    index += 2;
                }
            }

            // Second pass: segments along X between horizontally adjacent vertices in each row.
            for (int row = 0; row < this.HeightMap.GetRowCount(); row++)
            {
                for (int column = 0; column < this.HeightMap.Columns - 1; column++)
                {
                    this.lineVertices[index].PositionX = column * cellWidth;
                    this.lineVertices[index].PositionY = heightScale * (float)(this.heightMap[row, column] - this.MinHeight) - 0.05f;
                    this.lineVertices[index].PositionZ = row * cellDepth;
                    this.lineVertices[index].Argb = this.LineColor.ToArgb();
                    this.lineVertices[index + 1].PositionX = (column + 1) * cellWidth;
                    this.lineVertices[index + 1].PositionY = heightScale * (float)(this.heightMap[row, column + 1] - this.MinHeight) - 0.05f;
                    this.lineVertices[index + 1].PositionZ = row * cellDepth;
                    this.lineVertices[index + 1].Argb = this.LineColor.ToArgb();
                    index += 2;
                }
            }
        }

        private void BuildIndices()
        {
            int columns = this.HeightMap.Columns;
            // Sized for rows * columns cells, but only (rows - 1) * (columns - 1) quads are
            // filled; the tail stays 0, so the extra triangles Render draws collapse onto vertex 0
            // and cover no area.
            this.indices = new int[this.HeightMap.GetRowCount() * columns * 6];

            for (int column = 0; column < this.HeightMap.Columns - 1; column++)
            {
                for (int row = 0; row < this.HeightMap.GetRowCount() - 1; row++)
                {
                    // Quads are numbered row-major over a grid Columns - 1 wide, six indices each.
                    int offset = (column + row * (this.HeightMap.Columns - 1)) * 6;
                    // Two triangles per quad, sharing the diagonal from vertex (column + 1, row +
                    // 1) to vertex (column, row).
                    this.indices[offset] = column + 1 + (row + 1) * this.HeightMap.Columns;
                    this.indices[offset + 1] = column + 1 + row * this.HeightMap.Columns;
                    this.indices[offset + 2] = column + row * this.HeightMap.Columns;
                    this.indices[offset + 3] = column + 1 + (row + 1) * this.HeightMap.Columns;
                    this.indices[offset + 4] = column + row * this.HeightMap.Columns;
                    this.indices[offset + 5] = column + (row + 1) * this.HeightMap.Columns;
                }
            }
        }

        private void BuildVertices()
        {
            float cellWidth = 32f / this.HeightMap.Columns;
            float cellDepth = 32f / this.HeightMap.GetRowCount();
            // Example: MinHeight 0, MaxHeight 100 and a cell value of 50 give a vertex height of
            // 0.32 * 50 - 0.1 = 15.9.
            float heightScale = 32f / ((float)this.MaxHeight - (float)this.MinHeight);
            int count = this.HeightMap.GetRowCount() * this.HeightMap.Columns;
            this.vertices = new ColoredVertex[count];
            this.colors = new Color4[count];

            for (int column = 0; column < this.HeightMap.Columns; column++)
            {
                for (int row = 0; row < this.HeightMap.GetRowCount(); row++)
                {
                    int index = row * this.HeightMap.Columns + column;
                    this.vertices[index].PositionX = cellWidth * column;
                    this.vertices[index].PositionY = heightScale * (float)(this.heightMap[row, column] - this.MinHeight) - 0.1f;
                    this.vertices[index].PositionZ = cellDepth * row;
                    // Maps the height range onto 0..0.8 for the color ramp below.
                    float colorScale = 0.8f / ((float)this.MaxHeight - (float)this.MinHeight);
                    if (!this.IsWireframe)
                    {
                        // SlimDX Color4 takes alpha first: alpha 0.6, red 0.1, green rising from
                        // 0.2 to 1.0 and blue falling from 1.0 to 0.2 as height grows.
                        this.colors[index] = new Color4(0.6f, 0.1f, 0.2f + colorScale * (float)(this.heightMap[row, column] - this.MinHeight), 1f - colorScale * (float)(this.heightMap[row, column] - this.MinHeight));
                    }
                    else
                    {
                        // Wireframe colors: alpha 0.8, red 1, green falling from 1.0 to 0.2 with
                        // height, blue 0.1; toggling IsWireframe has no effect until HeightMap is
                        // set again.
                        this.colors[index] = new Color4(0.8f, 1f, 1f - colorScale * (float)(this.heightMap[row, column] - this.MinHeight), 0.1f);
                    }

                    this.vertices[index].Argb = this.colors[index].ToArgb();
                }
            }
        }

        public void Render()
        {
            Device device = this.GetDevice();
            int count = this.HeightMap.GetRowCount() * this.HeightMap.Columns;
            // Source-alpha blending lets the partly transparent triangle colors show what lies
            // behind; it is switched off before the lines so they draw opaque.
            device.SetRenderState(RenderState.AlphaBlendEnable, true);
            device.SetRenderState(RenderState.SourceBlend, (int)Blend.SourceAlpha);
            device.SetRenderState(RenderState.DestinationBlend, (int)Blend.InverseSourceAlpha);
            device.VertexFormat = ColoredVertex.GetFormat();
            // Submits rows * columns vertices and twice that many triangles from the index array,
            // with the stride taken from the first vertex.
            device.DrawIndexedUserPrimitives<int, ColoredVertex>(PrimitiveType.TriangleList, 0, count, count * 2, this.indices, Format.Index32, this.vertices, Marshal.SizeOf(this.vertices[0]));
            device.SetRenderState(RenderState.AlphaBlendEnable, false);
            // A count of rows * columns * 2 lines reads four vertices per cell, the whole
            // lineVertices array.
            device.DrawUserPrimitives<ColoredVertex>(PrimitiveType.LineList, this.heightMap.GetRowCount() * this.heightMap.Columns * 2, this.lineVertices);
        }

        public void Dispose()
        {
        }
    }
}

using Painting;
using Bounds2;
using App.Graphing.Matrices;

namespace App.Drawing
{
    public partial class ChartBridge
    {
        /// <summary>
        /// Fills a rows x columns grid by bilinear blending of the four corner values (top left,
        /// top right, bottom left, bottom right in Left, Top, Right, Bottom).
        /// </summary>
        internal class ContourGenerator : CellReader
        {
            public MatrixWrapper Read(int rows, int columns, ReadContext context) => Generate(rows, columns, context);

            public MatrixWrapper Generate(int rows, int columns, ReadContext context)
            {
                MatrixWrapper matrix = new MatrixWrapper(rows, columns);
                // Each cell blends the four corners by its place between the first and last row
                // and column, so the block's edges run straight from corner to corner.
                for (int r = 0; r < rows; r++)
                {
                    double y = rows > 1 ? (double)r / (rows - 1) : 0d;
                    for (int c = 0; c < columns; c++)
                    {
                        double x = columns > 1 ? (double)c / (columns - 1) : 0d;
                        double top = (1d - x) * context.Left + x * context.Top;
                        double bottom = (1d - x) * context.Right + x * context.Bottom;
                        matrix[r, c] = (1d - y) * top + y * bottom;
                    }
                }
                return matrix;
            }
        }
    }
}

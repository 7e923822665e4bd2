using Painting;
using Bounds2;
using App.Graphing.Matrices;

namespace App.Drawing
{
    public partial class ChartBridge
    {
        /// <summary>
        /// Fills a rows x columns grid by bilinear blending of the four corner values; callers need
        /// at least 2 rows and 2 columns, since smaller sizes index row or column -1.
        /// </summary>
        internal class ContourGenerator : CellReader
        {
            public MatrixWrapper Read(int rows, int columns, ReadContext context) => Generate(rows, columns, context);

            public MatrixWrapper Generate(int rows, int columns, ReadContext context)
            {
                MatrixWrapper matrix = new MatrixWrapper(rows, columns);
                matrix[0, 0] = context.Left;
                matrix[0, columns - 1] = context.Top;
                matrix[rows - 1, 0] = context.Right;
                matrix[rows - 1, columns - 1] = context.Bottom;
                for (int r = 1; r < rows - 1; r++)
                {
                    for (int c = 1; c < columns - 1; c++)
                    {
                        // Weights divide by columns, not columns - 1, so the far edge is never
                        // reached: with columns = 4 and c = 3, top is 0.25 of matrix[0,0] plus
                        // 0.75 of matrix[0,3].
                        double top = (double)(columns - c) / (double)columns * matrix[0, 0] + (double)c / (double)columns * matrix[0, columns - 1];
                        double bottom = (double)(columns - c) / (double)columns * matrix[rows - 1, 0] + (double)c / (double)columns * matrix[rows - 1, columns - 1];
                        matrix[r, c] = (double)(rows - r) / (double)rows * top + (double)r / (double)rows * bottom;
                        // Edge rows are written only when rows > 2, so a two-row grid keeps
                        // default values between its corners.
                        matrix[0, c] = top;
                        matrix[rows - 1, c] = bottom;
                    }
                    matrix[r, 0] = (double)(rows - r) / (double)rows * matrix[0, 0] + (double)r / (double)rows * matrix[rows - 1, 0];
                    matrix[r, columns - 1] = (double)(rows - r) / (double)rows * matrix[0, columns - 1] + (double)r / (double)rows * matrix[rows - 1, columns - 1];
                }
                return matrix;
            }
        }
    }
}

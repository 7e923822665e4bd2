/*
 * Reads a MatrixWrapper for a row and column, given a ReadContext that is passed by value.
 */
namespace Painting
{
    using App.Graphing.Matrices;
    using Bounds2;

    public interface CellReader
    {
        MatrixWrapper Read(int row, int column, ReadContext context);
    }
}

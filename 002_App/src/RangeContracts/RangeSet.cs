using System.Collections.Generic;
using CellAddressing;
using RangeModel;

namespace RangeContracts
{
    /// <summary>
    /// The merged blocks of a grid, found by the cells they cover or by their first cell.
    /// </summary>
    public interface RangeSet
    {
        void Add(TextRange range);

        void Remove(TextRange range);

        /// <summary>
        /// Replaces the block that starts where the first range starts by the second.
        /// </summary>
        void Update(TextRange range, TextRange replacement);

        TextRange[] ToArray();

        List<TextRange> GetRanges(TextRange range);

        TextRange? GetFirstIntersectedRange(GridPosition position);

        TextRange? FindRangeWithStart(GridPosition position);

        /// <summary>
        /// Makes room for blocks in a grid of the given rows and columns.
        /// </summary>
        void Redim(int rows, int columns);
    }

    /// <summary>
    /// The merged blocks of a new grid: none yet, in an area that grows with the grid.
    /// </summary>
    public class InitialState : App.Ranges.RangeSet
    {
        public InitialState() : base(new TextRange(0, 0, 15, 15))
        {
        }
    }
}

using System.Collections;
using CellEvents;
using GridControls;
using RangeModel;

namespace Behaviors
{
    /// <summary>
    /// The controller of a sortable column header: sorts the grid's rows below the frozen rows by
    /// the header's column.
    /// </summary>
    public class SortBehavior : GridBase.InteractiveControlBase
    {
        public static readonly SortBehavior Instance = new SortBehavior();

        public virtual void Sort(CellReference cell, bool ascending, IComparer comparer)
        {
            GridBase2 grid = cell.Grid;
            int first = grid.ComputeFirstVisibleColumn();
            int last = grid.Rows.Count - 1;
            if (last < first || grid.Columns.Count == 0)
            {
                return;
            }
            TextRange rows = new TextRange(first, 0, last, grid.Columns.Count - 1);
            grid.SortRangeRows(rows, cell.Position.Column, ascending, comparer);
        }
    }
}

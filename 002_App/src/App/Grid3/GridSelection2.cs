/*
 * Keeps the grid's selection as a set of cell ranges. Row, column, cell and arbitrary range
 * selections are each turned into a cell range by the grid and then added to or removed from that
 * set, and every query reads the same set. Changes to the set are raised again as
 * selection-changed events. Attaching also registers a painter rule in the grid's data source
 * list, and detaching removes it.
 */
using System.Collections.Generic;
using App.Rules;
using CellAddressing;
using ColumnCollections;
using ColumnVisibility;
using GridControls;
using GridPainting;
using RangeModel;
using Ranges;
using CellHosting;
using RegionSwapEvents;

namespace App.Grid3
{
    public class GridSelection2 : CellHost
    {
        /// <summary>
        /// Single store behind every query and update; the constructor subscribes to its Changed
        /// event.
        /// </summary>
        private RangeSet ranges;
        private RuleBase painter;

        public GridSelection2()
        {
            ranges = new RangeSet();
            ranges.Changed += OnRangesChanged;
        }

        public override void AttachTo(GridBase2 grid)
        {
            base.AttachTo(grid);
            // Kept in a field so Detach can remove the exact instance added here.
            painter = new GridCellPainter(this);
            ((List<RuleBase>)Grid.GetDataSource()).Add(painter);
        }

        public override void Detach()
        {
            ((List<RuleBase>)Grid.GetDataSource()).Remove(painter);
            base.Detach();
        }

        public override bool IsColumnSelected(int column)
        {
            return ranges.ContainsColumn(column);
        }

        public override void SetColumnSelected(int column, bool selected)
        {
            TextRange range = ((ColumnLayoutBase)Grid.Columns).GetCellRangeForColumn(column);
            SetRangeSelected(range, selected);
        }

        public override bool IsRowSelected(int row)
        {
            return ranges.ContainsRow(row);
        }

        public override void SetRowSelected(int row, bool selected)
        {
            TextRange range = ((GridRowModel)Grid.Rows).GetRowCellRange(row);
            SetRangeSelected(range, selected);
        }

        public override bool IsCellSelected(GridPosition position)
        {
            return ranges.Contains(position);
        }

        public override void SetCellSelected(GridPosition position, bool selected)
        {
            SetRangeSelected(Grid.PositionToCellRange(position), selected);
        }

        public override bool IsRangeSelected(TextRange range)
        {
            return ranges.Contains(range);
        }

        public override void SetRangeSelected(TextRange range, bool selected)
        {
            // Every input is converted to cell terms first, so adds and removals match against the
            // same coordinates.
            TextRange cellRange = Grid.RangeToCellRange(range);
            if (!selected)
            {
                ranges.Remove(cellRange);
            }
            else
            {
                // Only additions are normalized; removals pass the converted range unchanged.
                ranges.Add(NormalizeRange(cellRange));
            }
        }

        protected override void ClearSelection()
        {
            ranges.Clear();
        }

        public override bool IsEmpty()
        {
            return ranges.IsEmpty();
        }

        /// <summary>
        /// Returns a new RangeSet built from the current ranges, not another GridSelection2.
        /// </summary>
        public override RangeSet Clone()
        {
            return new RangeSet(ranges);
        }

        public override bool IntersectsWith(TextRange range)
        {
            return ranges.IntersectsWith(range);
        }

        private void OnRangesChanged(object sender, RegionSwapEventArgs e)
        {
            // Passes the set's event arguments through unchanged.
            OnSelectionChanged(e);
        }
    }
}

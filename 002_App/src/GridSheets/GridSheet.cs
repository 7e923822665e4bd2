using System;
using System.Collections.Generic;
using System.ComponentModel;
using CellAddressing;
using ColumnCollections;
using ColumnVisibility;
using CustomExceptions;
using Events.Interval;
using GridControls;
using GridItems;
using GridLayout;
using Localization3;
using RangeModel;
using SortEvents;

namespace GridSheets
{
    /// <summary>
    /// A grid that holds its cells: one per position (or none), a cell may cover a block of
    /// rows and columns. Rows and columns can be added, removed and moved; the cells and the
    /// merged blocks follow.
    /// </summary>
    [ToolboxItem(true)]
    public class GridSheet : GridBase2
    {
        /// <summary>
        /// The merged blocks; each is found by its first cell.
        /// </summary>
        private GridLayoutEngine spans;
        private bool enableSort;

        public GridSheet()
        {
            // Made before the handlers are hooked, since every row and column handler below
            // updates it.
            spans = new GridLayoutEngine(this);
            // These handlers keep each row's Cells list at one slot per column and tell moved
            // cells their new place.
            Rows.RowsAdded += OnRowsAdded;
            Rows.RowsRemoving += OnRowsRemoving;
            Rows.RowsRemoved += OnRowsRemoved;
            Columns.ColumnsAdded += OnColumnsAdded;
            Columns.ColumnsRemoving += OnColumnsRemoving;
            Columns.ColumnsRemoved += OnColumnsRemoved;
        }

        /// <summary>
        /// A row of the sheet with the cells in it, one slot per column.
        /// </summary>
        public class GridRowSet : App.Grid4.GridSelection2
        {
            /// <summary>
            /// One slot per column, null when empty. A merged cell sits only in the slot of its
            /// block's first cell.
            /// </summary>
            internal readonly List<GridItem> Cells = new List<GridItem>();

            public GridRowSet(GridBase2 grid) : base(grid)
            {
            }
        }

        /// <summary>
        /// A column of the sheet.
        /// </summary>
        public class GridColumn : Grid.Selection.GridCursor
        {
            public GridColumn(GridBase2 grid) : base(grid)
            {
            }
        }

        public class GridRows : global::GridRows.RowCollection
        {
            public GridRows(GridSheet grid) : base(grid)
            {
            }

            public void InsertRow(int index)
            {
                InsertRows(index, 1);
            }

            public void InsertRows(int index, int count)
            {
                // A count of zero inserts nothing; a negative count throws here, before anything
                // changes.
                GridRowSet[] rows = new GridRowSet[count];
                for (int i = 0; i < count; i++)
                {
                    rows[i] = new GridRowSet(Grid);
                }
                InsertRowRange(index, rows);
            }
        }

        public class GridColumns : global::GridColumns.ColumnCollection
        {
            public GridColumns(GridSheet grid) : base(grid)
            {
            }

            public void InsertColumns(int index, int count)
            {
                GridColumn[] columns = new GridColumn[count];
                for (int i = 0; i < count; i++)
                {
                    columns[i] = new GridColumn(Grid);
                }
                InsertColumns(index, columns);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new GridRows Rows => (GridRows)base.Rows;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new GridColumns Columns => (GridColumns)base.Columns;

        [Browsable(false)]
        public int RowCount => Rows.Count;

        [Browsable(false)]
        public int ColumnCount => Columns.Count;

        /// <summary>
        /// The merged blocks of the sheet.
        /// </summary>
        [Browsable(false)]
        public GridLayoutEngine Spans => spans;

        /// <summary>
        /// Matches the field's default, so the designer writes the property only when it is true.
        /// </summary>
        [DefaultValue(false)]
        public override bool EnableSort
        {
            get { return enableSort; }
            set { enableSort = value; }
        }

        /// <summary>
        /// Rows and Columns cast to these types, so both factories must keep returning them.
        /// </summary>
        protected override GridRowModel CreateRowsObject() => new GridRows(this);

        protected override ColumnLayoutBase CreateColumnsObject() => new GridColumns(this);

        /// <summary>
        /// Adds or removes rows and columns at the end until the sheet has the given size.
        /// </summary>
        public void SetDimensions(int rows, int columns)
        {
            // Checked before BeginUpdate, so a bad size changes nothing.
            if (rows < 0 || columns < 0)
            {
                throw new ArgumentOutOfRangeException(rows < 0 ? nameof(rows) : nameof(columns));
            }
            BeginUpdate();
            try
            {
                // Only the difference is added or removed at the end. Example: 3 rows by 2 columns
                // to 5 by 4 inserts 2 columns at index 2 and 2 rows at index 3.
                if (ColumnCount < columns)
                {
                    Columns.InsertColumns(ColumnCount, columns - ColumnCount);
                }
                else if (ColumnCount > columns)
                {
                    Columns.RemoveRange(columns, ColumnCount - columns);
                }
                if (RowCount < rows)
                {
                    Rows.InsertRows(RowCount, rows - RowCount);
                }
                else if (RowCount > rows)
                {
                    Rows.RemoveRange(rows, RowCount - rows);
                }
                // Runs once both counts are final, with the requested size.
                spans.Ranges.Redim(rows, columns);
            }
            finally
            {
                // Ends the update even when an insert or removal throws.
                EndUpdate(true);
            }
        }

        public override Controls.Views.GridCell GetCell(int row, int column)
        {
            return GetItem(row, column);
        }

        /// <summary>
        /// The cell at the position, or null; a position inside a block gives null unless it is
        /// the block's first cell.
        /// </summary>
        public GridItem GetItem(int row, int column)
        {
            // A column outside the row's slots returns null rather than throwing.
            GridRowSet rowSet = Rows[row] as GridRowSet;
            if (rowSet == null || column < 0 || column >= rowSet.Cells.Count)
            {
                return null;
            }
            return rowSet.Cells[column];
        }

        public GridItem this[int row, int column]
        {
            get { return GetItem(row, column); }
            set { SetCell(row, column, value); }
        }

        /// <summary>
        /// Puts the cell at the position, removing the one there; null leaves the position empty.
        /// </summary>
        public void SetCell(int row, int column, GridItem cell)
        {
            GridRowSet rowSet = Rows[row] as GridRowSet;
            if (rowSet == null || column < 0 || column >= ColumnCount)
            {
                throw new ArgumentOutOfRangeException(rowSet == null ? nameof(row) : nameof(column));
            }
            // The old cell goes first, so a cell refused below leaves the position empty.
            RemoveCell(row, column);
            if (cell == null)
            {
                return;
            }
            // A cell belongs to one grid at a time.
            if (cell.Grid != null)
            {
                throw new ArgumentException(StringTable.GetFormatName(206386), nameof(cell));
            }
            cell.Attach(this, new GridPosition(row, column));
            rowSet.Cells[column] = cell;
            // A 1 by 1 cell records no block.
            if (cell.RowSpan > 1 || cell.ColumnSpan > 1)
            {
                AddSpan(row, column, cell);
            }
            // Example: a cell at row 2, column 3 spanning 2 rows and 3 columns repaints rows 2 to
            // 3, columns 3 to 5.
            InvalidateRange(new TextRange(row, column, row + cell.RowSpan - 1, column + cell.ColumnSpan - 1));
        }

        private void RemoveCell(int row, int column)
        {
            GridRowSet rowSet = (GridRowSet)Rows[row];
            GridItem old = rowSet.Cells[column];
            if (old == null)
            {
                return;
            }
            // Read before Detach, then used to repaint the area the cell covered.
            TextRange range = old.Range;
            // Only a block starting at this position is removed.
            if (spans.Ranges.FindRangeWithStart(new GridPosition(row, column)).HasValue)
            {
                spans.Ranges.Remove(spans.Ranges.FindRangeWithStart(new GridPosition(row, column)).Value);
            }
            rowSet.Cells[column] = null;
            old.Detach();
            InvalidateRange(range);
        }

        /// <summary>
        /// Records the block a cell covers; a block past the sheet or over another block throws.
        /// </summary>
        public void AddSpan(int row, int column, GridItem cell)
        {
            TextRange range = CheckSpan(row, column, cell);
            spans.AddRange(range);
            InvalidateRange(range);
        }

        public void UpdateSpan(int row, int column, GridItem cell)
        {
            TextRange range = CheckSpan(row, column, cell);
            TextRange? old = spans.Ranges.FindRangeWithStart(range.Start);
            // Back to one cell drops the block; otherwise the existing block is resized or a new
            // one added.
            if (cell.RowSpan == 1 && cell.ColumnSpan == 1)
            {
                if (old.HasValue)
                {
                    spans.Ranges.Remove(old.Value);
                }
            }
            else if (old.HasValue)
            {
                spans.Update(range);
            }
            else
            {
                spans.AddRange(range);
            }
            // The whole grid is repainted, since the old block may cover more than the new one.
            Invalidate();
        }

        private TextRange CheckSpan(int row, int column, GridItem cell)
        {
            TextRange range = new TextRange(row, column, row + cell.RowSpan - 1, column + cell.ColumnSpan - 1);
            // The block must lie inside the sheet.
            if (!FullRange.ContainsRange(range))
            {
                throw new RenderingException(StringTable.GetFormatName(206386));
            }
            foreach (TextRange other in spans.Ranges.GetRanges(range))
            {
                // A block with the same first cell is the cell's own, so UpdateSpan can resize it;
                // any other overlap throws.
                if (other.Start != range.Start)
                {
                    throw new RenderingException(StringTable.GetFormatName(206386));
                }
            }
            for (int r = row; r <= range.End.GetRow(); r++)
            {
                for (int c = column; c <= range.End.Column; c++)
                {
                    // Every covered slot except the first must be empty.
                    if ((r != row || c != column) && GetItem(r, c) != null)
                    {
                        throw new RenderingException(StringTable.GetFormatName(206386));
                    }
                }
            }
            return range;
        }

        public override TextRange PositionToCellRange(GridPosition position)
        {
            if (position.IsEmpty())
            {
                return TextRange.Empty;
            }
            // A position inside a block maps to the whole block, any other to its own cell.
            TextRange? span = spans.Ranges.GetFirstIntersectedRange(position);
            return span.HasValue ? span.Value : new TextRange(position);
        }

        /// <summary>
        /// Orders the rows of the range by the values in the column, moving whole rows of cells.
        /// </summary>
        protected override void OnSortingRangeRows(SortEventArgs e)
        {
            base.OnSortingRangeRows(e);
            TextRange range = e.Range;
            if (range.IsEmpty())
            {
                return;
            }
            System.Collections.IComparer comparer = e.Comparer() ?? System.Collections.Comparer.Default;
            // Rows are copied out first, so the moves below read the old layout.
            List<GridItem[]> rows = new List<GridItem[]>();
            for (int row = range.Start.GetRow(); row <= range.End.GetRow(); row++)
            {
                GridItem[] cells = new GridItem[range.ColumnSpan];
                for (int column = 0; column < cells.Length; column++)
                {
                    cells[column] = GetItem(row, range.Start.Column + column);
                }
                rows.Add(cells);
            }
            // The sort column is counted from the range's left edge. Example: sort index 5 in a
            // range starting at column 3 gives key 2. A key outside the range compares every value
            // as null.
            int key = e.SortIndex() - range.Start.Column;
            List<KeyValuePair<int, GridItem[]>> keyed = new List<KeyValuePair<int, GridItem[]>>();
            for (int i = 0; i < rows.Count; i++)
            {
                keyed.Add(new KeyValuePair<int, GridItem[]>(i, rows[i]));
            }
            keyed.Sort((a, b) =>
            {
                object x = key >= 0 && key < a.Value.Length && a.Value[key] != null ? a.Value[key].Value : null;
                object y = key >= 0 && key < b.Value.Length && b.Value[key] != null ? b.Value[key].Value : null;
                int result = comparer.Compare(x, y);
                // GridBase2.SortRangeRows hands its ascending flag on in this argument.
                if (!e.Descending())
                {
                    result = -result;
                }
                // Ties keep the original row order; List.Sort alone is not stable.
                return result != 0 ? result : a.Key.CompareTo(b.Key);
            });
            // All cells leave their old slots before any is placed, so clearing an old slot never
            // wipes a cell already moved there.
            for (int i = 0; i < keyed.Count; i++)
            {
                int row = range.Start.GetRow() + i;
                for (int column = 0; column < keyed[i].Value.Length; column++)
                {
                    GridItem cell = keyed[i].Value[column];
                    if (cell != null && cell.Grid != null)
                    {
                        ((GridRowSet)Rows[cell.Range.Start.GetRow()]).Cells[cell.Range.Start.Column] = null;
                        cell.Detach();
                    }
                }
            }
            // Every slot in the range is written, nulls included, so it ends holding exactly the
            // sorted cells.
            for (int i = 0; i < keyed.Count; i++)
            {
                int row = range.Start.GetRow() + i;
                for (int column = 0; column < keyed[i].Value.Length; column++)
                {
                    GridItem cell = keyed[i].Value[column];
                    int target = range.Start.Column + column;
                    if (cell != null)
                    {
                        cell.Attach(this, new GridPosition(row, target));
                    }
                    ((GridRowSet)Rows[row]).Cells[target] = cell;
                }
            }
            Invalidate();
        }

        private void OnRowsAdded(object sender, IntervalEventArgs e)
        {
            // End is a count: the loop covers Start to Start + End - 1.
            for (int row = e.Start(); row < e.Start() + e.End(); row++)
            {
                GridRowSet rowSet = (GridRowSet)Rows[row];
                // New rows are padded to ColumnCount with empty slots.
                while (rowSet.Cells.Count < ColumnCount)
                {
                    rowSet.Cells.Add(null);
                }
            }
            spans.ShiftRowsDown(e.Start(), e.End());
            // Cells from the first new row down are told their shifted row.
            ReattachFrom(e.Start(), 0);
        }

        /// <summary>
        /// Cells are detached while their rows are still in the collection.
        /// </summary>
        private void OnRowsRemoving(object sender, IntervalEventArgs e)
        {
            for (int row = e.Start(); row < e.Start() + e.End(); row++)
            {
                GridRowSet rowSet = (GridRowSet)Rows[row];
                for (int column = 0; column < rowSet.Cells.Count; column++)
                {
                    if (rowSet.Cells[column] != null)
                    {
                        rowSet.Cells[column].Detach();
                    }
                }
            }
            spans.RemoveRowRange(e.Start(), e.End());
        }

        private void OnRowsRemoved(object sender, IntervalEventArgs e)
        {
            // Cells below the removed rows moved up and are told their new row.
            ReattachFrom(e.Start(), 0);
            UpdateLayout();
        }

        private void OnColumnsAdded(object sender, IntervalEventArgs e)
        {
            foreach (App.Grid4.GridSelection2 row in Rows)
            {
                GridRowSet rowSet = (GridRowSet)row;
                for (int i = 0; i < e.End(); i++)
                {
                    // Math.Min appends when a row has fewer slots than the insert index. The same
                    // index serves each time, since the slots are empty.
                    rowSet.Cells.Insert(Math.Min(e.Start(), rowSet.Cells.Count), null);
                }
            }
            spans.ShiftColumnsRight(e.Start(), e.End());
            ReattachFrom(0, e.Start());
        }

        private void OnColumnsRemoving(object sender, IntervalEventArgs e)
        {
            foreach (App.Grid4.GridSelection2 row in Rows)
            {
                GridRowSet rowSet = (GridRowSet)row;
                for (int column = e.Start(); column < e.Start() + e.End() && column < rowSet.Cells.Count; column++)
                {
                    if (rowSet.Cells[column] != null)
                    {
                        rowSet.Cells[column].Detach();
                    }
                }
                // Slots go here, before the columns are removed; the count is clipped to the slots
                // the row has.
                rowSet.Cells.RemoveRange(e.Start(), Math.Min(e.End(), rowSet.Cells.Count - e.Start()));
            }
            spans.RemoveColumnRange(e.Start(), e.End());
        }

        private void OnColumnsRemoved(object sender, IntervalEventArgs e)
        {
            // Cells right of the removed columns are told their new column.
            ReattachFrom(0, e.Start());
            UpdateLayout();
        }

        /// <summary>
        /// Tells the cells after a change where they now sit.
        /// </summary>
        private void ReattachFrom(int firstRow, int firstColumn)
        {
            // Only cells attached to a grid are re-attached, each to the slot it now sits in.
            for (int row = firstRow; row < RowCount; row++)
            {
                GridRowSet rowSet = (GridRowSet)Rows[row];
                for (int column = firstColumn; column < rowSet.Cells.Count; column++)
                {
                    GridItem cell = rowSet.Cells[column];
                    if (cell != null && cell.Grid != null)
                    {
                        cell.Attach(this, new GridPosition(row, column));
                    }
                }
            }
        }
    }
}

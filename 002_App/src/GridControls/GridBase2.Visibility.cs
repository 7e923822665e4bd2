/*
 * Works out which grid cells are in view and what scroll point would bring a given cell into view.
 * ComputeSelectionRange turns the current row and column selection into a TextRange for one
 * region, with the size of the fixed area taken from LeftColumn and TopRow. The view-index methods
 * ask Rows and Columns for the indices that fall inside GetViewBounds. TryGetScrollTarget compares
 * a cell against those lists and computes a new scroll point when the cell is not covered by both;
 * EnsureCellVisible and IsCellHidden build on it. GetScrollRows and GetScrollColumns size the
 * scrollable range after skipping the fixed rows or columns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using CellAddressing;
using DrawingModel;
using Exceptions;
using Localization3;
using CellLayout;
using RangeModel;

namespace GridControls
{
    public abstract partial class GridBase2 : ScrollHostControl
    {
        /// <summary>
        /// Returns TextRange.Empty when the region's fixed area has no size or a needed selection
        /// bound is missing; an unknown region kind throws a ProcessingException with a localized
        /// message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TextRange ComputeSelectionRange(CellBounds a)
        {
            int count;
            Nullable<int> firstRow, lastRow, firstColumn, lastColumn;
            switch (a)
            {
                case CellBounds.Corner:
                    // In the corner, LeftColumn acts as the number of fixed rows and TopRow as the
                    // number of fixed columns; both must be positive and no larger than the row
                    // and column counts, or the range is empty.
                    if (this.LeftColumn <= 0 || GetRowCount(this.Rows) < this.LeftColumn || this.TopRow <= 0 || GetColumnCount(this.Columns) < this.TopRow)
                    {
                        return TextRange.Empty;
                    }
                    return checked(new TextRange(0, 0, this.LeftColumn - 1, this.TopRow - 1));
                case CellBounds.RowHeader:
                    // The row header spans the selected rows across the first TopRow columns,
                    // clamped to the column count; e.g. TopRow 2 with rows 3 to 7 selected gives
                    // rows 3..7 and columns 0..1.
                    count = this.TopRow;
                    if (count > GetColumnCount(this.Columns))
                    {
                        count = GetColumnCount(this.Columns);
                    }
                    if (count <= 0)
                    {
                        return TextRange.Empty;
                    }
                    firstRow = this.Rows.GetFirstSelectedRow();
                    lastRow = this.Rows.GetLastSelectedRow();
                    if (!firstRow.HasValue || !lastRow.HasValue)
                    {
                        return TextRange.Empty;
                    }
                    return new TextRange(firstRow.Value, 0, lastRow.Value, checked(count - 1));
                // Mirror of the row header: the first LeftColumn rows, clamped to the row count,
                // across the selected columns.
                case CellBounds.ColumnHeader:
                    count = this.LeftColumn;
                    if (count > GetRowCount(this.Rows))
                    {
                        count = GetRowCount(this.Rows);
                    }
                    if (count <= 0)
                    {
                        return TextRange.Empty;
                    }
                    firstColumn = this.Columns.GetFirstSelectedColumn();
                    lastColumn = this.Columns.GetLastSelectedColumn();
                    if (!firstColumn.HasValue || !lastColumn.HasValue)
                    {
                        return TextRange.Empty;
                    }
                    return new TextRange(0, firstColumn.Value, checked(count - 1), lastColumn.Value);
                // The body uses the span from the first to the last selected row and column, so
                // any unselected rows or columns between them are included.
                case CellBounds.Body:
                    firstRow = this.Rows.GetFirstSelectedRow();
                    lastRow = this.Rows.GetLastSelectedRow();
                    firstColumn = this.Columns.GetFirstSelectedColumn();
                    lastColumn = this.Columns.GetLastSelectedColumn();
                    if (!firstRow.HasValue || !firstColumn.HasValue || !lastRow.HasValue || !lastColumn.HasValue)
                    {
                        return TextRange.Empty;
                    }
                    return new TextRange(firstRow.Value, firstColumn.Value, lastRow.Value, lastColumn.Value);
                default:
                    throw new ProcessingException(StringTable.GetFormatName(213628));
            }
        }

        /// <summary>
        /// Returns a CellEnumerator built with -2 and owned by this grid as the sequence of ranges.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IEnumerable<TextRange> EnumerateSelectionRanges()
        {
            CellEnumerator enumerator = new CellEnumerator(-2);
            enumerator.Owner = this;
            return enumerator;
        }

        /// <summary>
        /// Row indices covered by the current view bounds; the flag is passed through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<int> GetViewRowIndices(bool a)
        {
            return this.GetRowIndices(this.GetViewBounds(), a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<int> GetRowIndices(Rectangle a, bool b)
        {
            // Only the vertical extent of the rectangle is used: its Y and Height go to the row
            // collection with the flag and a fixed true.
            return this.Rows.CollectRowsInRange(a.Y, a.Height, b, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<int> GetViewColumnIndices(bool a)
        {
            // Column counterpart of GetViewRowIndices, using the same view bounds.
            return GetColumnIndices(this.GetViewBounds(), a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<int> GetColumnIndices(Rectangle a, bool b)
        {
            // Only the horizontal extent of the rectangle is used: its X and Width go to the
            // column collection with the flag and a fixed true.
            return this.Columns.CollectColumnsInRange(a.X, a.Width, b, true);
        }

        /// <summary>
        /// A negative size yields 0; otherwise the result depends on how many trailing rows fit in
        /// the size left after the fixed rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override int GetScrollRows(int a)
        {
            if (a < 0)
            {
                return 0;
            }
            // The heights of the fixed rows are subtracted from the available size first;
            // ComputeFirstVisibleColumn is re-evaluated on every loop test.
            for (int index = 0; index < this.ComputeFirstVisibleColumn(); index = checked(index + 1))
            {
                a = checked(a - GetRowHeight(this.Rows, index));
            }
            int total = 0;
            int count = 0;
            // Walks back from the last row, counting the trailing rows that fit; e.g. 10 rows of
            // height 20, no fixed rows and a size of 50 fit two rows, so 8 is returned. If every
            // scrollable row fits, 0 is returned.
            for (int index = checked(GetRowCount(this.Rows) - 1); index >= this.ComputeFirstVisibleColumn(); index = checked(index - 1))
            {
                total = checked(total + GetRowHeight(this.Rows, index));
                if (total > a)
                {
                    return checked(GetRowCount(this.Rows) - count);
                }
                count = checked(count + 1);
            }
            return 0;
        }

        /// <summary>
        /// The same value GetScrollRows uses to skip leading rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override int GetActualFixedRows()
        {
            return this.ComputeFirstVisibleColumn();
        }

        /// <summary>
        /// Same scheme as GetScrollRows applied to column widths, with ComputeLastVisibleColumn as
        /// the number of leading columns skipped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override int GetScrollColumns(int a)
        {
            if (a < 0)
            {
                return 0;
            }
            for (int index = 0; index < this.ComputeLastVisibleColumn(); index = checked(index + 1))
            {
                a = checked(a - GetColumnWidth(this.Columns, index));
            }
            int total = 0;
            int count = 0;
            for (int index = checked(GetColumnCount(this.Columns) - 1); index >= this.ComputeLastVisibleColumn(); index = checked(index - 1))
            {
                total = checked(total + GetColumnWidth(this.Columns, index));
                if (total > a)
                {
                    return checked(GetColumnCount(this.Columns) - count);
                }
                count = checked(count + 1);
            }
            return 0;
        }

        /// <summary>
        /// True exactly when TryGetScrollTarget reports no scroll is needed, that is when both the
        /// cell's row and column are in the current view lists; the computed point is discarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsCellHidden(GridPosition a, bool b)
        {
            Point point0;
            return !this.TryGetScrollTarget(a, b, out point0);
        }

        /// <summary>
        /// Returns false with the current scroll position when the cell is already in view;
        /// otherwise returns true with a point whose X and Y are computed separately for the column
        /// and the row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual bool TryGetScrollTarget(GridPosition a, bool b, out Point c)
        {
            Rectangle bounds = this.GetViewBounds();
            List<int> rows = this.GetViewRowIndices(b);
            List<int> columns = this.GetViewColumnIndices(b);
            if (rows.Contains(a.GetRow()) && columns.Contains(a.Column))
            {
                c = GetScrollPosition(this);
                return false;
            }
            CellBounds kind = this.GetSelectionKind(a);
            // Header and corner cells lie in fixed areas, so along that axis their target is 0.
            bool fixedRow = kind == CellBounds.ColumnHeader || kind == CellBounds.Corner;
            bool fixedColumn = kind == CellBounds.RowHeader || kind == CellBounds.Corner;

            int column;
            if (columns.Contains(a.Column))
            {
                column = GetScrollPosition(this).X;
            }
            else
            {
                // The column becomes the first scrolled one, offset by TopRow and clamped to the
                // span for the view width; e.g. column 7 with TopRow 2 gives 5.
                column = fixedColumn ? 0 : checked(a.Column - this.TopRow);
                int span = GetScrollColumnSpan(this, bounds.Width);
                if (column > span)
                {
                    column = span;
                }
            }

            int row;
            if (rows.Contains(a.GetRow()))
            {
                row = GetScrollPosition(this).Y;
            }
            else
            {
                Point position = GetScrollPosition(this);
                // A row at or after the first scrolled row lies below the view; its target is
                // MeasureLineWidth for that row minus the fixed row count.
                if (checked(position.Y + this.ComputeFirstVisibleColumn()) <= a.GetRow())
                {
                    row = checked(this.MeasureLineWidth(a.GetRow()) - this.ComputeFirstVisibleColumn());
                }
                else
                {
                    // Otherwise the row lies above the view or in the fixed area: it is scrolled
                    // to the top, offset by LeftColumn and clamped to the span for the view
                    // height.
                    row = fixedRow ? 0 : checked(a.GetRow() - this.LeftColumn);
                    int span = GetScrollRowSpan(this, bounds.Height);
                    if (row > span)
                    {
                        row = span;
                    }
                }
            }
            // The row value always passes through AdjustScrollRow, even when it was kept from the
            // current position.
            row = this.AdjustScrollRow(row);
            c = new Point(column, row);
            return true;
        }

        /// <summary>
        /// Returns true when the cell was already in view and nothing changed, and false after
        /// scrolling to it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool EnsureCellVisible(GridPosition a, bool b)
        {
            Point point0;
            if (!this.TryGetScrollTarget(a, b, out point0))
            {
                return true;
            }
            SetScrollPosition(this, point0);
            // A full repaint of the control is requested only when fixed rows or columns exist.
            if (this.LeftColumn > 0 || this.TopRow > 0)
            {
                InvalidateControl(this);
            }
            return false;
        }

        /// <summary>
        /// Invalidates a single-cell range built from the position.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void InvalidateCell(GridPosition a)
        {
            this.InvalidateRange(new TextRange(a));
        }
    }
}

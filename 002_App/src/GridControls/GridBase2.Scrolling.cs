namespace GridControls {
    using System.Windows.Forms;
    using System.Collections.Generic;
    using ColumnCollections;

    public abstract partial class GridBase2 :
                                                DrawingModel.ScrollHostControl {

        /// <summary>
        /// Keep a row range within the rows of the grid.
        /// </summary>
        /// <param name="firstRow">The proposed first row.</param>
        /// <param name="lastRow">The proposed last row.</param>
        /// <param name="clampedFirstRow">The first row, limited to the last line.</param>
        /// <param name="clampedLastRow">The last row, limited to the last row index.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ComputeVisibleRowRange(int firstRow, int lastRow, out int clampedFirstRow, out int clampedLastRow) {
            clampedFirstRow = firstRow;
            clampedLastRow = lastRow;

            // ------------------------------------------------
            // The first row may not go beyond the last line
            // ------------------------------------------------
            int lastLine = this.MeasureLineWidth(checked(GetRowCount(this.Rows) - 1));
            // The first row is limited to the line measured from the last row index. With no rows
            // that index is -1, which is the value passed to MeasureLineWidth.
            if (!(firstRow <= lastLine)) {
                clampedFirstRow = lastLine;
            }

            // ------------------------------------------------
            // The last row may not go beyond the last row index
            // ------------------------------------------------
            if (lastRow <= checked(GetRowCount(this.Rows) - 1)) {
                return;
            }
            clampedLastRow = checked(GetRowCount(this.Rows) - 1);
        }

        /// <summary>
        /// Perform custom scroll page up action
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void CustomScrollPageUp() {
            // ------------------------------------------------
            // If there is no current row then nothing to do
            // ------------------------------------------------
            int currentRow = InvokeGetCurrentCell(this.cellHost).GetRow();
            // A row of -1 means there is no current cell. Every early exit in this method makes
            // the same SelectionContainsCell(-1, 0) call before returning.
            if (currentRow == -1) {
                SelectionContainsCell(this.cellHost, -1, 0);
                return;
            }

            // ------------------------------------------------
            // There must be more rows on display than the
            // fixed rows.
            // ------------------------------------------------
            System.Collections.Generic.List<int> newRowPositionsList = this.GetViewRowIndices(false);
            // The list must hold more entries than the fixed-row count plus one, so that the index
            // read just below exists. For example, with 2 fixed rows the list needs at least 4
            // entries, and entry 2 is then the top scrollable row on display.
            if (!(GetListCount(newRowPositionsList) > checked(this.ComputeFirstVisibleColumn() + 1))) {
                SelectionContainsCell(this.cellHost, -1, 0);
                return;
            }

            // Entries before this index are the fixed rows, so this is the first scrollable row on
            // display. The last entry is the bottom row on display.
            int topRowPosition = newRowPositionsList[this.ComputeFirstVisibleColumn()];
            int bottomRowPosition = newRowPositionsList[checked(GetListCount(newRowPositionsList) - 1)];

            // ------------------------------------------------
            // If we are on the top row, the row above it must
            // fit into the height left by the fixed rows.
            // ------------------------------------------------
            if (currentRow == topRowPosition && currentRow > this.ComputeFirstVisibleColumn()) {
                // Subtract the heights of the fixed rows from the viewport height. For example, a
                // 300 high viewport with two fixed rows of 20 leaves 260. The row above the
                // current one must be strictly shorter than that, or page up stops here.
                int y = this.GetViewportRectangle().Height;
                int j = 0;
                while (j < this.ComputeFirstVisibleColumn()) {
                    y = checked(y - GetRowHeight(this.Rows, j));
                    checked { ++j; }
                }
                if (!(y > GetRowHeight(this.Rows, checked(currentRow - 1)))) {
                    SelectionContainsCell(this.cellHost, -1, 0);
                    return;
                }
            }

            int firstLine;
            int targetLine;
            // Outside the line range the page is measured from the current row. Inside it, the
            // current cell is first moved to the top usable row on display, and only then is the
            // view scrolled from the top row.
            if (!this.IsWithinLineRange(currentRow)) {
                // ------------------------------------------------
                // Scroll up one page from the current row
                // ------------------------------------------------
                firstLine = this.MeasureLineWidth(currentRow);
                // Search from the measured line down to the current row, inclusive. This gives -1
                // when no usable row lies in between.
                targetLine = this.FindNextVisibleIndex(firstLine, currentRow);
            } else {
                // ------------------------------------------------------
                // If the first usable row on display is not the current
                // row then just move the current cell there.
                // ------------------------------------------------------
                int firstChildRow = this.FindNextVisibleIndex(topRowPosition, bottomRowPosition);
                if (firstChildRow != currentRow) {
                    CellAddressing.GridPosition cellNotSnapped = new CellAddressing.GridPosition(firstChildRow, InvokeGetCurrentCell(this.cellHost).Column);
                    ProcessCellEdit(this.cellHost, cellNotSnapped, true);
                    return;
                }

                // ------------------------------------------------
                // If no usable row lies above the top row then
                // there is nowhere to scroll to.
                // ------------------------------------------------
                if (this.ScanRowsBackward(topRowPosition) == -1) {
                    SelectionContainsCell(this.cellHost, -1, 0);
                    return;
                }

                // ------------------------------------------------
                // Scroll up one page from the top row
                // ------------------------------------------------
                firstLine = this.MeasureLineWidth(topRowPosition);
                targetLine = this.FindNextVisibleIndex(firstLine, topRowPosition);
                // If nothing in the page is usable, fall back to the nearest usable row at or
                // above the measured line, and make that row the top as well. The fallback can
                // itself be -1. GetRowRangeBounds then raises both the top and the target to the
                // first scrollable row.
                if (targetLine == -1) {
                    targetLine = this.ScanRowsBackward(firstLine);
                    firstLine = targetLine;
                }
            }

            // ------------------------------------------------
            // Set up the new top row and scroll to it
            // ------------------------------------------------
            int proposedTopRow;
            int targetIndex;
            // Keep both rows below the fixed rows first, then apply ClampTopRow to the top. The
            // scroll amount is relative to the fixed-row count: a top row of 12 with 2 fixed rows
            // passes 10.
            this.GetRowRangeBounds(firstLine, targetLine, out proposedTopRow, out targetIndex);
            proposedTopRow = this.ClampTopRow(proposedTopRow);
            base.ScrollByRows(checked(proposedTopRow - this.ComputeFirstVisibleColumn()));

            // When the target is already the current row, only the scroll happens and the current
            // cell is left as it is.
            if (targetIndex == currentRow) {
                return;
            }

            CellAddressing.GridPosition cellOne = new CellAddressing.GridPosition(targetIndex, InvokeGetCurrentCell(this.cellHost).Column);
            ProcessCellEdit(this.cellHost, cellOne, true);
        }

        /// <summary>
        /// Find the first usable row starting at the position and moving up.
        /// </summary>
        /// <param name="position">The row to start at.</param>
        /// <returns>The first usable row, or -1 if none is left above the fixed rows.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int ScanRowsBackward(int position) {
            int proposedTopRow = position;

            // The loop stops at the fixed-row count, so a fixed row is never returned. A start
            // position at or below that count returns -1 without testing anything.
            while (proposedTopRow > this.ComputeFirstVisibleColumn()) {
                // Whether a row is usable is judged in the column of the current cell. That column
                // is read again on each step.
                CellAddressing.GridPosition testCell = new CellAddressing.GridPosition(proposedTopRow, InvokeGetCurrentCell(this.cellHost).Column);
                if (ValidateEditPoint(this.cellHost, testCell)) {
                    return proposedTopRow;
                }
                proposedTopRow = checked(proposedTopRow - 1);
            }

            // ------------------------------------------------
            // We ran out of rows
            // ------------------------------------------------
            return -1;
        }

        /// <summary>
        /// Find the first usable row starting at the position
        /// and moving down.
        /// </summary>
        /// <param name="position">The row to start at.</param>
        /// <param name="lastPosition">The last row to look at.</param>
        /// <returns>The first usable row, or -1 if there is none.</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int FindNextVisibleIndex(int position, int lastPosition) {
            int firstVisibleRow = position;

            // The last position is included in the search. A start position past it returns -1 at
            // once.
            while (firstVisibleRow <= lastPosition) {
                CellAddressing.GridPosition testCell = new CellAddressing.GridPosition(firstVisibleRow, InvokeGetCurrentCell(this.cellHost).Column);
                if (ValidateEditPoint(this.cellHost, testCell)) {
                    return firstVisibleRow;
                }
                checked {
                    firstVisibleRow++;
                }
            }

            // ------------------------------------------------
            // We ran out of rows
            // ------------------------------------------------
            return -1;
        }

        /// <summary>
        /// Keep a row range below the fixed rows.
        /// </summary>
        /// <param name="position">The proposed top row.</param>
        /// <param name="targetDisplayRowIndex">The proposed target row.</param>
        /// <param name="firstVisibleRowIndex">The top row, at least the first scrollable row.</param>
        /// <param name="scrollWindowBottomRow">The target row, at least the first scrollable row.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GetRowRangeBounds(int position, int targetDisplayRowIndex, out int firstVisibleRowIndex, out int scrollWindowBottomRow) {
            firstVisibleRowIndex = position;
            scrollWindowBottomRow = targetDisplayRowIndex;
            int firstVisibleRow = this.ComputeFirstVisibleColumn();

            // The two outputs are raised to the first scrollable row separately. Neither has an
            // upper bound here.
            if (!(position >= firstVisibleRow)) {
                firstVisibleRowIndex = firstVisibleRow;
            }
            if (targetDisplayRowIndex >= firstVisibleRow) {
                return;
            }
            scrollWindowBottomRow = firstVisibleRow;
        }

        /// <summary>
        /// GetTopRowPositionForLargeIncr
        /// </summary>
        /// <returns>Top row position for the large incr</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override int GetTopRowPositionForLargeIncr() {
            System.Collections.Generic.List<int> newRowPositionsList;
            int scrollWindowBottomRow, testRowIndex;

            // ------------------------------------------------
            // Get the row positions on display.  If there are
            // none, get them based on the bottom row.
            // ------------------------------------------------
            newRowPositionsList = this.GetViewRowIndices(false);
            // With nothing on display, fall back to the row positions worked out from the bottom
            // row. If that list is empty too, -1 tells the caller there is nothing to scroll.
            if (GetListCount(newRowPositionsList) == 0) {
                newRowPositionsList = this.GetViewRowIndices(true);

                // ------------------------------------------------
                // If no row positions then nothing to do
                // ------------------------------------------------
                if (GetListCount(newRowPositionsList) == 0) {
                    return -1;
                }
            }

            // ------------------------------------------------
            // The new top row is the row below the last one on
            // display, but not beyond the last line.
            // ------------------------------------------------
            scrollWindowBottomRow = checked(newRowPositionsList[GetListCount(newRowPositionsList) - 1] + 1);
            testRowIndex = this.MeasureLineWidth(checked(GetRowCount(this.Rows) - 1));
            if (!(scrollWindowBottomRow <= testRowIndex)) {
                scrollWindowBottomRow = testRowIndex;
            }
            return scrollWindowBottomRow;
        }

        /// <summary>
        /// Get the positiion of the top row for large decr position
        /// </summary>
        /// <returns>The top row position</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override int GetTopRowPositionForLargeDecr() {
            System.Collections.Generic.List<int> newRowPositionsList;
            int firstVisibleRowIndex, testRowIndex;

            // ------------------------------------------------
            // Get the row positions on display.  If there are
            // none, get them based on the bottom row.
            // ------------------------------------------------
            newRowPositionsList = this.GetViewRowIndices(false);
            // This uses the same fallback as the large increment: first the rows on display, then
            // the rows worked out from the bottom row, and -1 when neither holds a scrollable row.
            if (GetListCount(newRowPositionsList) <= this.ComputeFirstVisibleColumn()) {
                newRowPositionsList = this.GetViewRowIndices(true);

                // ------------------------------------------------
                // If no row positions then nothing to do
                // ------------------------------------------------
                if (GetListCount(newRowPositionsList) <= this.ComputeFirstVisibleColumn()) {
                    return -1;
                }
            }

            // ------------------------------------------------
            // The new top row ends just above the top row on
            // display, but is not one of the fixed rows.
            // ------------------------------------------------
            testRowIndex = this.MeasureLineWidth(checked(newRowPositionsList[this.ComputeFirstVisibleColumn()] - 1));
            firstVisibleRowIndex = this.ComputeFirstVisibleColumn();
            if (!(testRowIndex >= firstVisibleRowIndex)) {
                testRowIndex = firstVisibleRowIndex;
            }
            return testRowIndex;
        }

        /// <summary>
        /// These helpers cast the object argument to the expected type. A wrong type throws
        /// InvalidCastException, and null throws NullReferenceException on the call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlStyle(object a, System.Windows.Forms.ControlStyles b, bool c) {
            ((GridBase2)a).SetStyle(b, c);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTabStop(object a, bool b) {
            ((System.Windows.Forms.Panel)a).TabStop = b;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetEnableSort(object a, bool b) {
            ((GridBase2)a).EnableSort = b;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object InvokeCreateRowsObject(object a) {
            return ((GridBase2)a).CreateRowsObject();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object InvokeCreateColumnsObject(object a) {
            return ((GridBase2)a).CreateColumnsObject();
        }
        /// <summary>
        /// The item is cast to ComponentBase before it is added, so an object of any other type
        /// throws InvalidCastException here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ForwardToEventHandler(object a, object b) {
            ((Interaction.InteractiveItemList)a).AddItem((global::Controls.Events.ComponentBase)b);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InvokeDispose(object a, bool b) {
            ((GridBase2)a).Dispose(b);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InvokeRowsRelease(object a) {
            ((GridRowModel)a).SuspendLayout();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InvokeColumnsRelease(object a) {
            ((ColumnVisibility.ColumnLayoutBase)a).SuspendLayout();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InvokeColumnsSetRange(object a, int b, bool c, int d, int e) {
            ((ColumnVisibility.ColumnLayoutBase)a).AssignColumnWidth(b, c, d, e);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InvokeRowsSetRange(object a, int b, bool c, int d, int e) {
            ((GridRowModel)a).ApplyRowHeight(b, c, d, e);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InvokeRowsClear(object a) {
            ((GridRowModel)a).ResumeLayout();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InvokeColumnsReset(object a) {
            ((ColumnVisibility.ColumnLayoutBase)a).ResumeLayout();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InvokeColumnsStretchToFit(object a) {
            ((ColumnVisibility.ColumnLayoutBase)a).StretchToFit();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InvokeRowsStretchToFit(object a) {
            ((GridRowModel)a).StretchToFit();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InvokeAutoSizeCells(object a, RangeModel.TextRange b) {
            ((GridBase2)a).AutoSizeCells(b);
        }
        /// <summary>
        /// This returns whatever GetCurrentCell gives. The scrolling code above reads the row and
        /// the column from it on each call rather than keeping a copy.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static CellAddressing.GridPosition InvokeGetCurrentCell(object a) {
            return ((CellHosting.CellHost)a).GetCurrentCell();
        }
    }
}

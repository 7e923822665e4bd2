/*
 * Wires the grid's mouse, keyboard, focus, scroll and resize events to per-cell handling and
 * layout upkeep. Keyboard handlers share the activeCell field: OnKeyDown refreshes it from
 * SelectionHost, and OnKeyUp and OnKeyPress reuse it. Focus handling shares isDirty with
 * TryEndEdit, which sets it only while FocusControl runs. Resize and layout resets bracket their
 * work between SuspendScrollBars and ResumeScrollBars, recomputing the scroll range before column
 * widths or the layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace GridControls
{
    public abstract partial class GridBase2 : DrawingModel.ScrollHostControl
    {
        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessCellClick(CellAddressing.GridPosition position, System.EventArgs e)
        {
            // An empty position or an address with no cell object ends the call quietly, so double
            // clicks on blank areas raise no cell event.
            if (position.IsEmpty())
            {
                return;
            }
            global::Controls.Views.GridCell cell = FindCell(position);
            if (cell == null)
            {
                return;
            }
            ForwardCellDoubleClick(GetSelectionModel(), new CellEvents.CellReference(this, position, cell), e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            // The cell is hit-tested from the current mouse position converted to client
            // coordinates, not from the event arguments.
            CellAddressing.GridPosition position = GetCellAtPoint(this, ConvertToClientPoint(this, GetMousePosition()));
            // The cell-level event goes out before the control-level double click is forwarded.
            this.ProcessCellClick(position, e);
            ForwardMouseDoubleClick(this, e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            ForwardMouseWheel(this, e);
            // The event is forwarded first, then the view scrolls by the wheel delta.
            ApplyScrollOffset(this, GetWheelDelta(e));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnKeyDown(KeyEventArgs e)
        {
            ForwardKeyDown(this, e);
            // activeCell is assigned only here in this code, so OnKeyUp and OnKeyPress see the
            // cell captured at the last key down.
            activeCell = InvokeGetCurrentCell(SelectionHost);
            if (!activeCell.IsEmpty())
            {
                global::Controls.Views.GridCell cell = FindCell(activeCell);
                if (cell != null)
                {
                    ForwardCellKeyDown(GetSelectionModel(), new CellEvents.CellReference(this, activeCell, cell), e);
                }
            }
            // Once the key is marked handled, ProcessKeyInput is skipped, so a cell handler can
            // suppress the grid's own key processing.
            if (IsKeyHandled(e))
            {
                return;
            }
            ProcessKeyInput(this, e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnKeyUp(KeyEventArgs e)
        {
            ForwardKeyUp(this, e);
            if (activeCell.IsEmpty())
            {
                return;
            }
            global::Controls.Views.GridCell cell = FindCell(activeCell);
            if (cell == null)
            {
                return;
            }
            ForwardCellKeyUp(GetSelectionModel(), new CellEvents.CellReference(this, activeCell, cell), e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            ForwardKeyPress(this, e);
            if (activeCell.IsEmpty())
            {
                return;
            }
            var keyChar = GetKeyChar(e);
            // Tab, carriage return and the character codes 3, 22 and 24 are not forwarded to the
            // cell.
            if ((keyChar == '\t') || (keyChar == '\r') || (keyChar == 3) || (keyChar == 22) || (keyChar == 24))
            {
                return;
            }
            global::Controls.Views.GridCell cell = FindCell(activeCell);
            if (cell == null)
            {
                return;
            }
            ForwardCellKeyPress(GetSelectionModel(), new CellEvents.CellReference(this, activeCell, cell), e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual bool TryEndEdit(bool value)
        {
            // isDirty holds the given value only for the duration of FocusControl, so an OnEnter
            // run during that call sees it; e.g. TryEndEdit(false) makes OnEnter return before
            // ApplyEditingState.
            try
            {
                isDirty = value;
                return FocusControl(this);
            }
            finally
            {
                // Restores the flag to true whether FocusControl returns or throws, so every later
                // Enter is treated as dirty again.
                isDirty = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnEnter(System.EventArgs e)
        {
            ForwardEnter(this, e);
            // All three tests must pass to reach ApplyEditingState: EditOnEnter is set, isDirty is
            // true, and the selection has no current cell.
            if ((GetEditingControl(SelectionHost) & global::EditingOptions.EditingControl.EditOnEnter) != global::EditingOptions.EditingControl.EditOnEnter)
            {
                return;
            }
            else if (!this.isDirty)
            {
                return;
            }
            CellAddressing.GridPosition current = InvokeGetCurrentCell(SelectionHost);
            if (!current.IsEmpty())
            {
                return;
            }
            ApplyEditingState(SelectionHost, false);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnValidated(System.EventArgs e)
        {
            ForwardValidated(this, e);
            // The two flags are tested independently, so both can apply; ending the edit always
            // runs before the selection flag is set.
            if ((GetEditingControl(SelectionHost) & global::EditingOptions.EditingControl.EndEditOnValidated) == global::EditingOptions.EditingControl.EndEditOnValidated)
            {
                ProcessCellEdit(SelectionHost, CellAddressing.GridPosition.Empty, false);
            }
            if ((GetEditingControl(SelectionHost) & global::EditingOptions.EditingControl.SelectOnValidated) == global::EditingOptions.EditingControl.SelectOnValidated)
            {
                SetSelectionFlag(SelectionHost, true);
            }
        }

        #endregion Methods

        #region Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ControlSync.SyncedControls DataSource
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (ControlSync.SyncedControls)dataSourceValue;
        }

        #endregion Properties

        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnHScrollPositionChanged(Events.Range.RangeEventArgs a)
        {
            base.OnHScrollPositionChanged(a);
            // Base handling runs before the internal state reset, and the vertical handler mirrors
            // this order.
            ResetInternalState(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnVScrollPositionChanged(Events.Range.RangeEventArgs a)
        {
            base.OnVScrollPositionChanged(a);
            ResetInternalState(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void RefreshRows()
        {
            // Calls to SuspendScrollBars and ResumeScrollBars bracket each layout pass here, in OnResize and
            // in ResetLayout.
            SuspendScrollBars();
            IEnumerator<ControlItems.ControlItem> enumerator = ((ControlSync.SyncedControls)dataSourceValue).GetEnumerator();
            try
            {
                while (MoveNextItem(enumerator))
                {
                    var item = enumerator.Current;
                    // Items whose position is empty are skipped and their controls keep their
                    // current bounds.
                    CellAddressing.GridPosition position = GetCurrentCell(item);
                    if (position.IsEmpty())
                    {
                        continue;
                    }
                    var control = (Control)GetCurrentValue(item);
                    global::Controls.Views.GridCell cell = FindCell(GetCurrentCell(item));
                    Rectangle bounds = GetCellBounds(GetCurrentCell(item));
                    // When the cell exists and the item has pending changes, the control is shrunk
                    // to the content area inside the cell's border; the bounds pass through
                    // RectangleF and are rounded back to integers.
                    if ((cell != null) && HasPendingChanges(item))
                    {
                        bounds = ToRoundedRectangle(GetContentBounds(GetBorderStyle(GetCellView(cell)), ToRectangleF(bounds)));
                    }
                    SetControlBounds(control, bounds);
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    // Disposes the enumerator even when positioning a control throws.
                    DisposeItem(enumerator);
                }
            }
            ResumeScrollBars(false);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AdjustColumnWidths()
        {
            // Four cases: suspended with row auto-size stretches columns then rows with the host
            // flag false; suspended alone stretches columns in read-only mode; row auto-size alone
            // stretches rows with the host flag true; neither does nothing.
            if (AutoSizeSuspended)
            {
                if (AutoSizeRows)
                {
                    SetHostFlag(Rows, false);
                    SetReadOnlyMode(Columns, false);
                    InvokeColumnsStretchToFit(Columns);
                    InvokeRowsStretchToFit(Rows);
                }
                else
                {
                    SetReadOnlyMode(Columns, true);
                    InvokeColumnsStretchToFit(Columns);
                }
            }
            else if (AutoSizeRows)
            {
                SetHostFlag(Rows, true);
                InvokeRowsStretchToFit(Rows);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnResize(System.EventArgs e)
        {
            ForwardResize(this, e);
            this.SuspendScrollBars();
            // The scroll range is recomputed before column widths are adjusted, so stretching
            // works against the new page size.
            this.CalculateScrollRange();
            this.AdjustColumnWidths();
            this.ResumeScrollBars(true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void ResetLayout()
        {
            this.SuspendScrollBars();
            this.CalculateScrollRange();
            // Layout is recalculated before the internal state is reset, the same reset the
            // scroll-position handlers perform.
            RecalculateLayout(this);
            ResetInternalState(this);
            this.ResumeScrollBars(true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CalculateScrollRange()
        {
            // Each count has a visible-index value subtracted and is passed to ComputeMaximum with
            // 1; e.g. 20 view rows and a first visible column of 5 give ComputeMaximum(15, 1).
            // checked makes an overflowing difference throw OverflowException.
            int rowMaximum = ComputeMaximum(checked(GetListCount(GetViewRowIndices(false)) - ComputeFirstVisibleColumn()), 1);
            int columnMaximum = ComputeMaximum(checked(GetListCount(GetViewColumnIndices(false)) - ComputeLastVisibleColumn()), 1);
            SetPageSize(rowMaximum, columnMaximum);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SortColumn(global::Services.Scripting.GridRangeBase range, int column, bool ascending, System.Collections.IComparer comparer)
        {
            // The range is resolved against this grid into a text range, whose rows are then
            // sorted by the given column, direction and comparer.
            RangeModel.TextRange textRange = ResolveColumnItem(range, this);
            SortRangeRows(textRange, column, ascending, comparer);
        }

        #endregion Methods
    }

}

/*
 * Handles selection and committed-range state for the grid, and routes the edit keys Return,
 * Escape, Tab and Shift+Tab to a key-down handler. Two range fields are kept: selectedRange, which
 * OnSelectionChanged refreshes and the range events clear, and committedRange, which ApplyChange
 * sets and CommitSelection resets to Empty. ApplyChange and CommitSelection raise their
 * notifications only when RangesDiffer reports a change, so repeated calls with the same input
 * stay silent. The properties at the end only store values in fields and trigger no other work.
 */
namespace GridControls
{
    public abstract partial class GridBase2 : DrawingModel.ScrollHostControl
    {
        /// <summary>
        /// Sets ActiveCell first, so HandleRangeUpdate runs after the active cell is already a.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void BindSource(CellAddressing.GridPosition a, CellAddressing.GridPosition b)
        {
            this.ActiveCell = a;
            HandleRangeUpdate(this, b);
        }

        /// <summary>
        /// Resets the selected range to Empty and ignores the event data.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void OnRangeCleared(Events.RangeSelection.RangeSelectionEventArgs a)
        {
            this.selectedRange = RangeModel.TextRange.Empty;
        }

        /// <summary>
        /// Read-only view of committedRange, hidden from the property grid and from designer
        /// serialization.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public virtual RangeModel.TextRange CommittedRange =>
            committedRange;

        /// <summary>
        /// Shares its path with OnRangeDeleted; the two differ only in the false and true flag
        /// passed to SetSelectionRange.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void OnRangeInserted(Events.RangeSelection.RangeSelectionEventArgs a)
        {
            SetSelectionRange(selectionModel, GetSelectionRange(a), false);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void OnRangeDeleted(Events.RangeSelection.RangeSelectionEventArgs a)
        {
            SetSelectionRange(selectionModel, GetSelectionRange(a), true);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void OnSelectionChanged(System.EventArgs a)
        {
            // Reads the new range before selectedRange is overwritten, so both the old and the new
            // range are available below.
            RangeModel.TextRange a2 = GetCurrentRange(this);
            // The old range goes to AttachSelectionItem and the new one to DetachSelectionItem;
            // swapping the assignment below to come earlier would pass the new range to both.
            AttachSelectionItem(this, new Events.RangeSelection.RangeSelectionEventArgs(selectedRange));
            DetachSelectionItem(this, new Events.RangeSelection.RangeSelectionEventArgs(a2));
            selectedRange = a2;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CommitSelection()
        {
            // The raised event carries selectedRange, not the committed range; committedRange is
            // cleared in both branches, so a second call raises nothing.
            if (RangesDiffer(committedRange, RangeModel.TextRange.Empty))
            {
                ProcessRangeChange(this, new Events.RangeSelection.RangeSelectionEventArgs(selectedRange));
            }
            committedRange = RangeModel.TextRange.Empty;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void ApplyChange(CellAddressing.GridPosition a)
        {
            // Spans from the selection model's current cell to a; calling again with the same a
            // returns early and does not raise StateChanged a second time.
            RangeModel.TextRange a2 = new RangeModel.TextRange(InvokeGetCurrentCell(selectionModel), a);
            if (!RangesDiffer(committedRange, a2))
            {
                return;
            }
            committedRange = a2;
            RaiseStateChanged(this, System.EventArgs.Empty);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message a, System.Windows.Forms.Keys b)
        {
            // Exact equality, so Ctrl+Tab, Alt+Return and other modifier combinations fall through
            // to the base.
            bool isEditKey = b == System.Windows.Forms.Keys.Return
                || b == System.Windows.Forms.Keys.Escape
                || b == System.Windows.Forms.Keys.Tab
                || b == (System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Tab);
            if (isEditKey && InterceptEditKeys)
            {
                System.Windows.Forms.KeyEventArgs a2 = new System.Windows.Forms.KeyEventArgs(b);
                RaiseKeyDown(this, a2);
                // A handled key is consumed here; an unhandled one still reaches base processing.
                if (IsKeyHandled(a2))
                {
                    return true;
                }
            }
            return base.ProcessCmdKey(ref a, b);
        }

        /// <summary>
        /// DefaultValue only guides the designer and does not set the field; the value is stored in
        /// isLayoutValid.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool InterceptEditKeys
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return isLayoutValid;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                isLayoutValid = value;
            }
        }

        /// <summary>
        /// Plain storage in activeEditor; a new value causes no redraw or event.
        /// </summary>
        [System.ComponentModel.DefaultValue(ControlFlags.CellEditor.Default)]
        public ControlFlags.CellEditor DisplayMode
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return activeEditor;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                activeEditor = value;
            }
        }

        /// <summary>
        /// Stored in isEditing; setting it does no other work.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowPageNumbers
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return isEditing;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                isEditing = value;
            }
        }
    }
}

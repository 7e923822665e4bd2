/*
 * Turns key presses on the grid into navigation, clipboard and delete actions, each gated by flag
 * bits. HandleKeyDown reads DisplayMode bits to choose which of the escape, enter, tab, arrow and
 * page keys it acts on. It then builds a RangeSet and sends Ctrl+V, Ctrl+C, Ctrl+X and Delete to
 * the four public methods below. Each of those methods checks its own EditMode bit and returns
 * early when that bit is clear or the range is empty. Marking a key handled does not stop later
 * branches in the same call; only the explicit returns do.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using EditingOptions;
using Ranges;

namespace GridControls
{
    public abstract partial class GridBase2 : DrawingModel.ScrollHostControl
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void HandleKeyDown(KeyEventArgs e)
        {
            // Returns at once when the key is already marked handled.
            if (IsKeyHandled(e))
                return;

            // Each flag is true only when every bit of its CellEditor value is set in DisplayMode.
            bool arrowKeys = (DisplayMode & ControlFlags.CellEditor.ArrowKeys) == ControlFlags.CellEditor.ArrowKeys;
            bool pageKeys = (DisplayMode & ControlFlags.CellEditor.PageKeys) == ControlFlags.CellEditor.PageKeys;
            bool tabKey = (DisplayMode & ControlFlags.CellEditor.TabKey) == ControlFlags.CellEditor.TabKey;
            bool escapeKey = (DisplayMode & ControlFlags.CellEditor.EscapeKey) == ControlFlags.CellEditor.EscapeKey;
            bool enterKey = (DisplayMode & ControlFlags.CellEditor.EnterKey) == ControlFlags.CellEditor.EnterKey;
            CellEvents.CellReference cell;

            if (GetKeyCode(e) == Keys.Escape && escapeKey)
            {
                cell = new CellEvents.CellReference(this, InvokeGetCurrentCell(GridModel));
                // Escape is consumed only when the current cell exists, is empty, and Select(true)
                // succeeds; otherwise the key is left unhandled.
                if (cell.Element != null && cell.IsCellEmpty() && cell.Select(true))
                    SetKeyHandled(e, true);
            }

            if (GetKeyCode(e) == Keys.Return && enterKey)
            {
                cell = new CellEvents.CellReference(this, InvokeGetCurrentCell(GridModel));
                if (cell.Element != null && cell.IsCellEmpty())
                {
                    // Enter is marked handled for any existing empty cell, whatever Select
                    // returns.
                    cell.Select(false);
                    SetKeyHandled(e, true);
                }
            }

            if (GetKeyCode(e) == Keys.Tab && tabKey)
            {
                cell = new CellEvents.CellReference(this, InvokeGetCurrentCell(GridModel));
                // If Select(false) fails on an empty current cell, Tab is consumed here and the
                // method returns. This skips the later Tab branch, which can move focus to another
                // control.
                if (cell.Element != null && cell.IsCellEmpty() && !cell.Select(false))
                {
                    SetKeyHandled(e, true);
                    return;
                }
            }

            if (GetKeyCode(e) == Keys.Down && arrowKeys)
            {
                // The offsets are row then column: Down passes (1, 0) and Left passes (0, -1).
                SelectionContainsCell(GridModel, 1, 0);
                SetKeyHandled(e, true);
            }

            if (GetKeyCode(e) == Keys.Up && arrowKeys)
            {
                SelectionContainsCell(GridModel, -1, 0);
                SetKeyHandled(e, true);
            }

            if (GetKeyCode(e) == Keys.Right && arrowKeys)
            {
                SelectionContainsCell(GridModel, 0, 1);
                SetKeyHandled(e, true);
            }

            if (GetKeyCode(e) == Keys.Left && arrowKeys)
            {
                SelectionContainsCell(GridModel, 0, -1);
                SetKeyHandled(e, true);
            }

            if (GetKeyCode(e) == Keys.Tab && tabKey)
            {
                if (GetKeyModifiers(e) == Keys.Shift)
                {
                    // Shift+Tab passes -1 offsets with int.MaxValue, and plain Tab passes +1
                    // offsets with int.MinValue. When IsRegionMatch is false, focus moves backward
                    // or forward among the parent form's children. Tab is marked handled either
                    // way.
                    if (!IsRegionMatch(GridModel, 0, -1, -1, int.MaxValue))
                        SelectNextChild(GetParentForm(this), this, false, true, true, true);
                }
                else if (!IsRegionMatch(GridModel, 0, 1, 1, int.MinValue))
                {
                    SelectNextChild(GetParentForm(this), this, true, true, true, true);
                }
                SetKeyHandled(e, true);
            }

            if ((GetKeyCode(e) == Keys.PageUp || GetKeyCode(e) == Keys.PageDown) && pageKeys)
            {
                if (GetKeyCode(e) == Keys.PageDown)
                    PageDownScroll(this);
                else if (GetKeyCode(e) == Keys.PageUp)
                    PageUpScroll(this);
                SetKeyHandled(e, true);
            }

            // With scrolling enabled, the clipboard and delete actions use only the current cell;
            // otherwise they use a snapshot of the selection.
            RangeSet range = IsScrollEnabled
                ? new RangeSet(InvokeGetCurrentCell(GridModel))
                : (RangeSet)GetSelectionSnapshot(GridModel);

            // The three Ctrl shortcuts return after handling, so the Delete check never runs in
            // the same call.
            if (IsControlPressed(e) && GetKeyCode(e) == Keys.V)
            {
                BuildMergedRange(range);
                SetKeyHandled(e, true);
                return;
            }

            if (IsControlPressed(e) && GetKeyCode(e) == Keys.C)
            {
                ResetSelection(range);
                SetKeyHandled(e, true);
                return;
            }

            if (IsControlPressed(e) && GetKeyCode(e) == Keys.X)
            {
                RefreshSelection(range);
                SetKeyHandled(e, true);
                return;
            }

            if (GetKeyCode(e) == Keys.Delete)
            {
                MoveSelection(range);
                SetKeyHandled(e, true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RefreshSelection(RangeSet range)
        {
            // This is the Ctrl+X target, so it checks the Cut bit.
            bool allowed = (EditMode & EditFlags.Cut) == EditFlags.Cut;
            if (!allowed || IsRangeEmpty(range))
                return;

            // Only the first range in the set is used, and any others are ignored.
            RangeModel.TextRange first = GetRangeAt(range, 0);
            RangeSelection2 selection = (RangeSelection2)LayoutCell(this, first, FormatOptions.Cut);
            // The view returned by LayoutCell is disposed right after the call.
            DisposeView(selection);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BuildMergedRange(RangeSet range)
        {
            bool allowed = (EditMode & EditFlags.Paste) == EditFlags.Paste;
            if (!allowed || IsRangeEmpty(range))
                return;

            // If CreateView returns null, the selection is left unchanged.
            RangeSelection2 view = (RangeSelection2)CreateView();
            if (view == null)
                return;

            RangeModel.TextRange target = GetRangeAt(range, 0);
            RangeModel.TextRange source = GetMetaRange(view);
            // The merged range keeps the target's start and extends the target's end by the
            // source's row and column span. For example, target (2,3)-(2,3) and source (0,0)-(4,1)
            // give (2,3)-(6,4). The checked arithmetic throws OverflowException instead of
            // wrapping.
            RangeModel.TextRange merged = new RangeModel.TextRange(
                new CellAddressing.GridPosition(target.Start.GetRow(), target.Start.Column),
                new CellAddressing.GridPosition(
                    checked(target.End.GetRow() + (source.End.GetRow() - source.Start.GetRow())),
                    checked(target.End.Column + (source.End.Column - source.Start.Column))));

            // The view is registered at the target start before the selection flag and range are
            // set on GridModel.
            RegisterCell(view, this, target.Start);
            SetSelectionFlag(GridModel, true);
            SetSelectionRange(GridModel, merged, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetSelection(RangeSet range)
        {
            // This is the Ctrl+C target, so it checks the Copy bit.
            bool allowed = (EditMode & EditFlags.Copy) == EditFlags.Copy;
            if (!allowed || IsRangeEmpty(range))
                return;

            RangeModel.TextRange first = GetRangeAt(range, 0);
            RangeSelection2 selection = (RangeSelection2)LayoutCell(this, first, FormatOptions.Copy);
            DisposeView(selection);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MoveSelection(RangeSet range)
        {
            bool allowed = (EditMode & EditFlags.Delete) == EditFlags.Delete;
            if (!allowed || IsRangeEmpty(range))
                return;

            // The whole range set is passed on, whereas the Cut and Copy paths use only its first
            // range.
            AddRangeItem(this, range);
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using App.Rules;
using CellAddressing;
using CellEvents;
using CellHosting;
using CellLayout;
using ColumnCollections;
using ColumnVisibility;
using ControlItems;
using ControlSync;
using Controls.Views;
using DataModel;
using Drawing.Elements;
using EditingOptions;
using Events.GridSelection;
using Events.RangeSelection;
using ExceptionEvents;
using GraphicsScopes;
using GridCellInput;
using Interaction;
using RangeModel;
using Ranges;
using SortEvents;
using Ui.ChangeEvents;
using Ui.Reporting;
using Views2;

namespace GridControls
{
    /// <summary>
    /// The grid's set-up, its selection, painting and mouse handling, and the helpers the other
    /// parts call.
    /// </summary>
    public abstract partial class GridBase2
    {
        private CellHost selection;
        private bool mouseSelecting;
        private GridPosition mouseCell = GridPosition.Empty;

        protected GridBase2()
        {
            // With UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer together, WinForms
            // paints through a buffer, so redrawing on every mouse move does not flicker.
            SetControlStyle(this, ControlStyles.Selectable | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            SetTabStop(this, true);
            scrollStep = 20;
            pageSize = 50;
            isLayoutValid = true;
            isEditing = true;
            isDirty = true;
            activeEditor = ControlFlags.CellEditor.Default;
            lastCell = GridPosition.Empty;
            ActiveCell = GridPosition.Empty;
            SelectedCell = GridPosition.Empty;
            activeCell = GridPosition.Empty;
            selectedRange = TextRange.Empty;
            committedRange = TextRange.Empty;
            hoverState = new ToolTip();
            dataSource = new DataSource();
            focusState = new InteractiveItemList();
            // focusState must exist before the cell input behaviour is hooked onto it.
            ForwardToEventHandler(focusState, CellInputBehavior.Instance);
            dataSourceValue = new SyncedControls(this);
            rows = InvokeCreateRowsObject(this);
            columns = InvokeCreateColumnsObject(this);
            // Selection is set last, so AttachTo and Invalidate in its setter find the rows,
            // columns and data source already built. At this point selection is still null, so
            // nothing is detached.
            Selection = new App.Grid3.GridSelection2();
        }

        /// <summary>
        /// The selection: the focused cell and the selected cells. Setting it detaches the old one.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CellHost Selection
        {
            get { return selection; }
            set
            {
                // A null selection is refused, so every alias below always returns a host once the
                // constructor has run.
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }
                if (selection != null)
                {
                    // The old host is detached before the new one is attached, so it stops acting
                    // on this grid and two hosts are never attached at once.
                    selection.Detach();
                }
                selection = value;
                selection.AttachTo(this);
                Invalidate();
            }
        }

        // The other parts and the cells name the selection in several ways.
        public CellHost SelectionHost => selection;
        /// <summary>
        /// All these aliases read the same field, so setting Selection changes all of them at once.
        /// </summary>
        public CellHost Host => selection;
        public CellHost Source => selection;
        public CellHost CurrentHost => selection;
        private CellHost GridModel => selection;
        private CellHost CurrentSelection => selection;
        private CellHost cellHost => selection;
        private CellHost selectionModel => selection;

        /// <summary>
        /// Which clipboard keys the grid acts on.
        /// </summary>
        [Browsable(false)]
        public EditFlags EditMode
        {
            // EditMode and ScrollBehavior are one stored value, so writing either one changes
            // both.
            get { return ScrollBehavior; }
            set { ScrollBehavior = value; }
        }

        [Browsable(false)]
        public TextRange GridRange => FullRange;

        [Browsable(false)]
        public TextRange CurrentRange => FullRange;

        /// <summary>
        /// The cell under the mouse, or Empty.
        /// </summary>
        [Browsable(false)]
        public GridPosition MouseCell => mouseCell;

        /// <summary>
        /// This follows the pointer, the same as MouseCell, and not the pressed cell.
        /// </summary>
        [Browsable(false)]
        public GridPosition AnchorPosition => mouseCell;

        /// <summary>
        /// The cell the left button went down on while it is held, or Empty.
        /// </summary>
        [Browsable(false)]
        public GridPosition PressedCell => ActiveCell;

        /// <summary>
        /// The cell the left button went down on (the start of a drag selection), or Empty.
        /// </summary>
        [Browsable(false)]
        public GridPosition AnchorCell => ActiveCell;

        /// <summary>
        /// The selection, under the name the mouse selection controller uses.
        /// </summary>
        [Browsable(false)]
        public CellHost CurrentRowItem => selection;

        /// <summary>
        /// Scrolls one row or column towards a pointer (in client coordinates) that has left the
        /// cells in view, so a drag selection can go on past the edge.
        /// </summary>
        public void UpdateMousePoint(Point point)
        {
            Rectangle view = GetViewRectangle();
            // The offset is read once, before any scrolling. The column step then uses the X from
            // before the row step. For example, a pointer below and to the right of the view at
            // offset (4, 10) scrolls to row 11 and column 5.
            Point offset = ScrollPosition;
            if (point.Y > view.Bottom)
            {
                ScrollRows(offset.Y + 1);
            }
            else if (point.Y < view.Top)
            {
                ScrollRows(offset.Y - 1);
            }
            if (point.X > view.Right)
            {
                ScrollColumns(offset.X + 1);
            }
            else if (point.X < view.Left)
            {
                ScrollColumns(offset.X - 1);
            }
        }

        /// <summary>
        /// Both read ActiveCell, which OnMouseUp clears to Empty on every button release.
        /// </summary>
        [Browsable(false)]
        public GridPosition Position => ActiveCell;

        [Browsable(false)]
        public GridPosition CurrentPosition => ActiveCell;

        /// <summary>
        /// The cells a position belongs to: a merged block, or the position alone.
        /// </summary>
        public virtual TextRange PositionToCellRange(GridPosition position)
        {
            // The base method treats every non-empty position as a single cell. An override can
            // return a merged block instead.
            if (position.IsEmpty())
            {
                return TextRange.Empty;
            }
            return new TextRange(position);
        }

        /// <summary>
        /// The range grown until it cuts no merged block.
        /// </summary>
        public TextRange RangeToCellRange(TextRange range)
        {
            if (range.IsEmpty())
            {
                return range;
            }
            bool grown = true;
            // A pass is repeated because growing the range to take in one block can bring in new
            // edge cells that belong to other blocks. Only the edge rows and columns are checked,
            // because a block that cuts the range must cross its border. For example, rows 2–3 in
            // column 1 with a block over rows 3–5 and columns 1–2 grow to rows 2–5 and columns
            // 1–2, and then a new pass checks the new edges.
            while (grown)
            {
                grown = false;
                TextRange result = range;
                for (int row = range.Start.GetRow(); row <= range.End.GetRow(); row++)
                {
                    result = TextRange.Union(result, PositionToCellRange(new GridPosition(row, range.Start.Column)));
                    result = TextRange.Union(result, PositionToCellRange(new GridPosition(row, range.End.Column)));
                }
                for (int column = range.Start.Column; column <= range.End.Column; column++)
                {
                    result = TextRange.Union(result, PositionToCellRange(new GridPosition(range.Start.GetRow(), column)));
                    result = TextRange.Union(result, PositionToCellRange(new GridPosition(range.End.GetRow(), column)));
                }
                // The loop stops at the first pass that leaves the range unchanged.
                if (result != range)
                {
                    range = result;
                    grown = true;
                }
            }
            return range;
        }

        /// <summary>
        /// The start of the merged block a position lies in.
        /// </summary>
        public GridPosition ResolveCell(GridPosition position)
        {
            TextRange range = PositionToCellRange(position);
            // When a position lies in no range, such as Empty, it is returned as it is.
            return range.IsEmpty() ? position : range.Start;
        }

        /// <summary>
        /// The cells of an area of the grid in view; Visible covers all four areas.
        /// </summary>
        public TextRange GetAreaRange(CellBounds area)
        {
            if (area != CellBounds.Visible)
            {
                return ComputeSelectionRange(area);
            }
            // With no areas to enumerate, the result stays Empty.
            TextRange all = TextRange.Empty;
            foreach (TextRange range in EnumerateSelectionRanges())
            {
                all = TextRange.Union(all, range);
            }
            return all;
        }

        public void InvalidateRange(TextRange range)
        {
            // The range is widened first, so a merged block only partly inside it is repainted
            // whole.
            Rectangle bounds = GetRangeBounds(RangeToCellRange(range));
            if (!bounds.IsEmpty)
            {
                Invalidate(bounds);
            }
        }

        /// <summary>
        /// The top row of the page that ends at the given row.
        /// </summary>
        public int MeasureLineWidth(int row)
        {
            // With no rows the result is 0, so ClampTopRow(-1) gives a top row of 0.
            if (GetRowCount(Rows) == 0)
            {
                return 0;
            }
            // Math.Min caps the row at the last row, and Math.Max then raises it to the lower
            // bound. When that bound is past the last row, the result is the bound itself and the
            // check below returns it. For example, with 10 rows and a bound of 2, row 15 becomes 9
            // and row 0 becomes 2.
            row = Math.Max(Math.Min(row, GetRowCount(Rows) - 1), ComputeFirstVisibleColumn());
            if (row >= GetRowCount(Rows))
            {
                return ComputeFirstVisibleColumn();
            }
            return FindPageTop(row);
        }

        /// <summary>
        /// Keeps a vertical scroll position within what the rows allow.
        /// </summary>
        public int AdjustScrollRow(int position)
        {
            // Math.Max is applied last, so the result is 0 when GetScrollRows gives a negative
            // limit.
            return Math.Max(0, Math.Min(position, GetScrollRows(GetViewRectangle().Height)));
        }

        /// <summary>
        /// Keeps a top row at or above the top row of the last page.
        /// </summary>
        public int ClampTopRow(int row)
        {
            return Math.Min(row, MeasureLineWidth(GetRowCount(Rows) - 1));
        }

        public void BeginUpdate()
        {
            SuspendLayout();
            SuspendScrollBars();
        }

        public void EndUpdate(bool update)
        {
            // Resuming happens in the reverse order of suspending. Every BeginUpdate needs a
            // matching EndUpdate.
            ResumeScrollBars(update);
            ResumeLayout(update);
        }

        /// <summary>
        /// The cells on the clipboard, or null when it holds none.
        /// </summary>
        public RangeSelection2 CreateView()
        {
            return RangeSelection2.FromClipboard();
        }

        #region Painting
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Nothing is drawn until both the rows and the columns exist.
            if (rows == null || columns == null)
            {
                return;
            }
            using (GraphicsScope scope = new GraphicsScope(e.Graphics, e.ClipRectangle))
            {
                List<TextRange> areas = new List<TextRange>(EnumerateSelectionRanges());
                // Areas are painted from last to first, so where they overlap, the first
                // enumerated area ends up on top.
                for (int i = areas.Count - 1; i >= 0; i--)
                {
                    Rectangle clip = GetRangeBounds(areas[i]);
                    if (clip.IsEmpty)
                    {
                        continue;
                    }
                    // Each area is clipped to its own bounds, and the state is restored afterwards
                    // so the clip does not carry over to the next area or to the rules.
                    System.Drawing.Drawing2D.GraphicsState state = e.Graphics.Save();
                    e.Graphics.SetClip(clip);
                    PaintArea(scope, areas[i]);
                    e.Graphics.Restore(state);
                }
                // The rules draw after all the cells, over them, and without the per-area clip.
                // They draw only when some cells are in view.
                TextRange visible = GetAreaRange(CellBounds.Visible);
                if (!visible.IsEmpty())
                {
                    foreach (RuleBase rule in GetDataSource())
                    {
                        if (rule.Matches(visible))
                        {
                            rule.Draw(new GridSelectionEventArgs(this, scope, visible));
                        }
                    }
                }
            }
        }

        private void PaintArea(GraphicsScope scope, TextRange area)
        {
            for (int row = area.Start.GetRow(); row <= area.End.GetRow(); row++)
            {
                for (int column = area.Start.Column; column <= area.End.Column; column++)
                {
                    GridPosition position = new GridPosition(row, column);
                    // Positions that belong to no cell range are skipped.
                    TextRange span = PositionToCellRange(position);
                    if (span.IsEmpty())
                    {
                        continue;
                    }
                    // A merged block is drawn once, from its first cell inside the area.
                    if (span.Start != position && span.IntersectWith(area).Start != position)
                    {
                        continue;
                    }
                    // The block is drawn from its first cell even when that cell lies outside the
                    // area. For example, a block over rows 1–3 in an area that starts at row 2 is
                    // drawn once, at (2, c), with the cell of (1, c).
                    GridCell cell = FindCell(span.Start);
                    if (cell == null)
                    {
                        continue;
                    }
                    Rectangle bounds = GetRangeBounds(span);
                    // Blocks whose bounds are empty are skipped, as are positions with no cell.
                    if (bounds.IsEmpty)
                    {
                        continue;
                    }
                    PaintCell(scope, new CellReference(this, span.Start, cell), bounds);
                }
            }
        }

        protected virtual void PaintCell(GraphicsScope scope, CellReference cell, Rectangle bounds)
        {
            ViewElement view = cell.Element.View;
            // A cell whose element has no view draws nothing.
            if (view != null)
            {
                view.DrawCell(cell, scope, bounds);
            }
        }
        #endregion

        #region Mouse
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Focus is taken first, so keys go to the grid after a click even on a blank area.
            if (!Focused)
            {
                Focus();
            }
            GridPosition position = HitTest(e.Location);
            if (position.IsEmpty())
            {
                return;
            }
            GridCell cell = FindCell(position);
            if (cell != null)
            {
                // The cell's handlers get every button. Only the left button goes on to change the
                // selection.
                ForwardToCell(new CellReference(this, position, cell), (list, reference) => list.OnMouseDown(reference, e));
            }
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            GridPosition current = InvokeGetCurrentCell(selection);
            // Shift extends the selection from the current cell, but only when there is one.
            // Otherwise the click focuses the cell. Ctrl keeps the cells already selected, and a
            // plain click resets them.
            if ((ModifierKeys & Keys.Shift) == Keys.Shift && !current.IsEmpty())
            {
                ApplyChange(position);
            }
            else
            {
                if (!selection.Focus(position, (ModifierKeys & Keys.Control) != Keys.Control))
                {
                    // When the host refuses focus, no drag starts and mouseSelecting stays false.
                    return;
                }
                BindSource(position, position);
            }
            mouseSelecting = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            GridPosition position = HitTest(e.Location);
            if (position != mouseCell)
            {
                // The leave is raised for the old cell before the enter for the new one. Both
                // cells are invalidated so the hover look moves with the pointer.
                GridCell left = FindCell(mouseCell);
                if (left != null)
                {
                    ForwardToCell(new CellReference(this, mouseCell, left), (list, reference) => list.OnMouseLeave(reference, EventArgs.Empty));
                }
                if (!mouseCell.IsEmpty())
                {
                    InvalidateCell(mouseCell);
                }
                mouseCell = position;
                if (!mouseCell.IsEmpty())
                {
                    InvalidateCell(mouseCell);
                }
                GridCell entered = FindCell(position);
                if (entered != null)
                {
                    ForwardToCell(new CellReference(this, position, entered), (list, reference) => list.OnMouseEnter(reference, EventArgs.Empty));
                }
            }
            // Dragging extends the selection only while the button that started it is held. A
            // pointer outside the cells is ignored here.
            if (mouseSelecting && e.Button == MouseButtons.Left && !position.IsEmpty())
            {
                ApplyChange(position);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // The selection is committed only when a drag actually started in OnMouseDown.
            if (mouseSelecting)
            {
                mouseSelecting = false;
                CommitSelection();
            }
            if (!ActiveCell.IsEmpty())
            {
                // The pressed cell is invalidated before it is cleared, so its pressed look is
                // redrawn away.
                InvalidateCell(ActiveCell);
                ActiveCell = GridPosition.Empty;
            }
            GridPosition position = HitTest(e.Location);
            GridCell cell = FindCell(position);
            if (cell != null)
            {
                // Mouse up goes to the cell under the pointer, which can differ from the cell that
                // was pressed.
                ForwardToCell(new CellReference(this, position, cell), (list, reference) => list.OnMouseUp(reference, e));
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // EventArgs carries no location, so the pointer is read now and may have moved since
            // the press.
            GridPosition position = HitTest(PointToClient(MousePosition));
            GridCell cell = FindCell(position);
            if (cell != null)
            {
                ForwardToCell(new CellReference(this, position, cell), (list, reference) => list.OnClick(reference, e));
            }
        }
        #endregion

        #region Controllers
        /// <summary>
        /// Hands an event to the grid's controllers and then to the cell's own.
        /// </summary>
        private void ForwardToCell(CellReference cell, Action<InteractiveItemList, CellReference> raise)
        {
            // The grid's controllers always see the event first. The cell's own controllers run
            // after them, and only when the element and its subscriptions are both non-null.
            raise(GetSelectionModel(), cell);
            if (cell.Element != null && cell.Element.GetSubscriptions() != null)
            {
                raise(cell.Element.GetSubscriptions(), cell);
            }
        }

        /// <summary>
        /// These pass through ForwardToCell, so the grid's controllers see each focus step before
        /// the cell does.
        /// </summary>
        internal void ForwardFocusLeaving(CellReference cell, CancelEventArgs e) => ForwardToCell(cell, (list, reference) => list.HandleValidating(reference, e));
        internal void ForwardFocusLeft(CellReference cell, EventArgs e) => ForwardToCell(cell, (list, reference) => list.HandleResize(reference, e));
        internal void ForwardFocusEntering(CellReference cell, CancelEventArgs e) => ForwardToCell(cell, (list, reference) => list.HandleFormClosing(reference, e));
        internal void ForwardFocusEntered(CellReference cell, EventArgs e) => ForwardToCell(cell, (list, reference) => list.HandleLostFocus(reference, e));

        private void ForwardCellDoubleClick(object list, CellReference cell, EventArgs e) => ForwardToCell(cell, (l, reference) => l.OnDoubleClick(reference, e));
        private void ForwardCellKeyDown(object list, CellReference cell, KeyEventArgs e) => ForwardToCell(cell, (l, reference) => l.OnKeyDown(reference, e));
        private void ForwardCellKeyUp(object list, CellReference cell, KeyEventArgs e) => ForwardToCell(cell, (l, reference) => l.OnKeyUp(reference, e));
        private void ForwardCellKeyPress(object list, CellReference cell, KeyPressEventArgs e) => ForwardToCell(cell, (l, reference) => l.OnKeyPress(reference, e));
        #endregion

        #region Calls into the base control
        /// <summary>
        /// These call the Control base implementation directly, which skips the overrides in this
        /// class.
        /// </summary>
        private void ForwardMouseDoubleClick(object grid, MouseEventArgs e) => base.OnMouseDoubleClick(e);
        private void ForwardMouseWheel(object grid, MouseEventArgs e) => base.OnMouseWheel(e);
        private void ForwardKeyDown(object grid, KeyEventArgs e) => base.OnKeyDown(e);
        private void ForwardKeyUp(object grid, KeyEventArgs e) => base.OnKeyUp(e);
        private void ForwardKeyPress(object grid, KeyPressEventArgs e) => base.OnKeyPress(e);
        private void ForwardEnter(object grid, EventArgs e) => base.OnEnter(e);
        private void ForwardValidated(object grid, EventArgs e) => base.OnValidated(e);
        private void ForwardResize(object grid, EventArgs e) => base.OnResize(e);
        /// <summary>
        /// Unlike the others, this one calls the virtual method, so an override of it still runs.
        /// </summary>
        private void ForwardRightToLeftChanged(object grid, EventArgs e) => OnRightToLeftChanged(e);
        #endregion

        #region Helpers of the other parts
        /// <summary>
        /// These helpers take plain objects and cast them. An argument of the wrong type throws
        /// InvalidCastException.
        /// </summary>
        internal static int GetRowCount(object rows) => ((GridRowModel)rows).Count;
        internal static int GetColumnCount(object columns) => ((ColumnLayoutBase)columns).Count;
        internal static int GetRowHeight(object rows, int row) => ((GridRowModel)rows).GetHeight(row);
        internal static int GetColumnWidth(object columns, int column) => ((ColumnLayoutBase)columns).GetWidth(column);
        internal static int GetColumnStart(object columns, int column) => ((ColumnLayoutBase)columns).GetColumnStart(column);
        internal static int GetRowOffset(object rows, int row) => ((GridRowModel)rows).GetRowTop(row);
        internal static int GetListCount(object list) => ((List<int>)list).Count;
        internal static int ComputeMaximum(int a, int b) => Math.Max(a, b);
        internal static object FormatText(object format, object argument) => string.Format((string)format, argument);
        internal static object JoinStrings(object a, object b) => string.Concat((string)a, (string)b);
        internal static void WriteDebugMessage(object text) => Debug.WriteLine((string)text);
        internal static object GetCellAt(object grid, int row, int column) => ((GridBase2)grid).GetCell(row, column);
        internal static TextRange GetCellRangeAt(object grid, GridPosition position) => ((GridBase2)grid).PositionToCellRange(position);
        internal static GridPosition GetCellAtPoint(object grid, Point point) => ((GridBase2)grid).HitTest(point);
        internal static Point ConvertToClientPoint(object control, Point point) => ((Control)control).PointToClient(point);
        internal static Point GetMousePosition() => MousePosition;
        internal static Point GetScrollPosition(object grid) => ((GridBase2)grid).ScrollPosition;
        internal static void SetScrollPosition(object grid, Point position) => ((GridBase2)grid).ScrollPosition = position;
        internal static int GetScrollColumnSpan(object grid, int width) => ((GridBase2)grid).GetScrollColumns(width);
        internal static int GetScrollRowSpan(object grid, int height) => ((GridBase2)grid).GetScrollRows(height);
        internal static void InvalidateControl(object control) => ((Control)control).Invalidate();
        internal static void PageDownScroll(object grid) => ((GridBase2)grid).CustomScrollPageDown();
        internal static void PageUpScroll(object grid) => ((GridBase2)grid).CustomScrollPageUp();
        internal static void ProcessKeyInput(object grid, KeyEventArgs e) => ((GridBase2)grid).HandleKeyDown(e);
        internal static bool FocusControl(object control) => ((Control)control).Focus();
        internal static void RecalculateLayout(object control) => ((Control)control).Invalidate();
        internal static void ApplyScrollOffset(object grid, int delta)
        {
            GridBase2 owner = (GridBase2)grid;
            // The result is at least one line, because the system setting can be below 1.
            int lines = Math.Max(1, SystemInformation.MouseWheelScrollLines);
            // A notch is 120 units, and integer division drops partial notches before the
            // multiply. For example, with 3 lines, a delta of 120 at row 10 scrolls to row 7, a
            // delta of -240 scrolls to row 16, and a delta of 60 does not move.
            owner.ScrollRows(owner.ScrollPosition.Y - delta / 120 * lines);
        }
        internal static void ResetInternalState(object grid)
        {
            GridBase2 owner = (GridBase2)grid;
            // Nothing happens until both the data source and the rows exist.
            if (owner.dataSourceValue != null && owner.rows != null)
            {
                owner.RefreshRows();
            }
        }
        internal static void ClearSortState(object grid)
        {
            GridBase2 owner = (GridBase2)grid;
            // Nothing happens until both the rows and the columns exist.
            if (owner.rows != null && owner.columns != null)
            {
                owner.ResetLayout();
            }
        }

        internal static Keys GetKeyCode(object e) => ((KeyEventArgs)e).KeyCode;
        internal static Keys GetKeyModifiers(object e) => ((KeyEventArgs)e).Modifiers;
        internal static bool IsControlPressed(object e) => ((KeyEventArgs)e).Control;
        internal static bool IsKeyHandled(object e) => ((KeyEventArgs)e).Handled;
        internal static void SetKeyHandled(object e, bool value) => ((KeyEventArgs)e).Handled = value;
        internal static char GetKeyChar(object e) => ((KeyPressEventArgs)e).KeyChar;
        internal static int GetWheelDelta(object e) => ((MouseEventArgs)e).Delta;
        internal static Form GetParentForm(object control) => ((Control)control).FindForm();
        internal static void SelectNextChild(object form, object control, bool forward, bool tabStopOnly, bool nested, bool wrap)
        {
            // A control with no form around it is left as it is.
            if (form != null)
            {
                ((Control)form).SelectNextControl((Control)control, forward, tabStopOnly, nested, wrap);
            }
        }
        internal static void RaiseKeyDown(object grid, KeyEventArgs e) => ((GridBase2)grid).OnKeyDown(e);

        /// <summary>
        /// Delegate.Combine returns the other handler when one side is null. Remove returns null
        /// once the last handler is gone.
        /// </summary>
        internal static object CombineHandlers(object a, object b) => Delegate.Combine((Delegate)a, (Delegate)b);
        internal static object RemoveHandler(object a, object b) => Delegate.Remove((Delegate)a, (Delegate)b);
        internal static void InvokeSortingHandler(object handler, object sender, SortEventArgs e) => ((RangeRowsEventHandler)handler)(sender, e);
        internal static void ForwardSortingRange(object grid, SortEventArgs e) => ((GridBase2)grid).OnSortingRangeRows(e);
        internal static void HandleSortingRange(object grid, SortEventArgs e) => ((GridBase2)grid).OnSortedRangeRows(e);
        internal static TextRange ResolveColumnItem(object range, object grid) => ((Services.Scripting.GridRangeBase)range).ResolveRange((GridBase2)grid);

        internal static void InvokeDataBinding(object handler, object sender, ExceptionEventArgs e) => ((CellPaintEventHandler)handler)(sender, e);
        internal static Exception GetDataSourceRow(object e) => ((ExceptionEventArgs)e).Exception();
        internal static bool IsDataRowValid(object e) => ((ExceptionEventArgs)e).IsHandled();
        internal static void SetDataRowFlag(object e, bool value) => ((ExceptionEventArgs)e).SetHandled(value);
        internal static void RouteEvent(object owner, object exception, object caption) => ErrorDialogs.ExceptionDialog.ShowExceptionOwnedStatic(owner, exception, caption);

        internal static object GetCellToolTip(object toolTip, object control) => ((ToolTip)toolTip).GetToolTip((Control)control);
        internal static void SetCellToolTip(object toolTip, object control, object text) => ((ToolTip)toolTip).SetToolTip((Control)control, (string)text);

        internal static object ReadCellPositions(object range) => ((RangeSet)range).GetCellsPositions();
        internal static object ReadCellValue(object cell) => ((GridCell)cell).View;
        private void DrawCell2(object view, CellReference cell)
        {
            // Drawing happens at once on a new Graphics, outside OnPaint. A cell with no bounds in
            // view is not drawn.
            Rectangle bounds = GetRangeBounds(PositionToCellRange(cell.Position));
            if (bounds.IsEmpty)
            {
                return;
            }
            using (Graphics graphics = CreateGraphics())
            using (GraphicsScope scope = new GraphicsScope(graphics, bounds))
            {
                ((ViewElement)view).DrawCell(cell, scope, bounds);
            }
        }

        internal static bool MoveNextItem(object enumerator) => ((IEnumerator)enumerator).MoveNext();
        internal static void DisposeItem(object item) => ((IDisposable)item).Dispose();
        internal static GridPosition GetCurrentCell(object item) => ((ControlItem)item).Key();
        internal static object GetCurrentValue(object item) => ((ControlItem)item).Control();
        internal static bool HasPendingChanges(object item) => ((ControlItem)item).IsActive();
        internal static object GetCellView(object cell) => ((GridCell)cell).View;
        internal static object GetBorderStyle(object view) => ((ViewElement)view).Border;
        internal static RectangleF GetContentBounds(object border, RectangleF bounds) => ((BorderStyle2)border).GetContentRectangle(bounds);
        internal static RectangleF ToRectangleF(Rectangle bounds) => bounds;
        /// <summary>
        /// Rectangle.Round rounds each edge to the nearest whole pixel.
        /// </summary>
        internal static Rectangle ToRoundedRectangle(RectangleF bounds) => Rectangle.Round(bounds);
        internal static void SetControlBounds(object control, Rectangle bounds) => ((Control)control).Bounds = bounds;
        internal static void SetHostFlag(object rows, bool value) => ((GridRowModel)rows).AutoSizeAllRows(value);
        internal static void SetReadOnlyMode(object columns, bool value) => ((ColumnLayoutBase)columns).RelayoutAllColumns(value);
        internal static bool HasStateFlag(object rows, int row) => ((GridRowModel)rows).IsRowVisible(row);

        internal static void SelectionContainsCell(object host, int rowShift, int columnShift) => ((CellHost)host).MoveActiveCell(rowShift, columnShift);
        internal static bool IsRegionMatch(object host, int rowShift, int columnShift, int rowResetShift, int columnResetShift) => ((CellHost)host).MoveActiveCell(rowShift, columnShift, rowResetShift, columnResetShift);
        internal static bool ProcessCellEdit(object host, GridPosition position, bool resetSelection) => ((CellHost)host).Focus(position, resetSelection);
        internal static bool ValidateEditPoint(object host, GridPosition position) => ((CellHost)host).CanReceiveFocus(position);
        internal static void SetSelectionFlag(object host, bool keepCurrent) => ((CellHost)host).ResetSelection(keepCurrent);
        internal static void SetSelectionRange(object host, TextRange range, bool selected) => ((CellHost)host).SetRangeSelected(range, selected);
        internal static object GetSelectionSnapshot(object host) => ((CellHost)host).Clone();
        internal static bool IsSelectionEmpty(object host) => ((CellHost)host).IsEmpty();
        internal static EditingControl GetEditingControl(object host) => ((CellHost)host).GetMode();
        internal static void ApplyEditingState(object host, bool resetSelection) => ((CellHost)host).FocusFirstCell(resetSelection);
        internal static bool ContainsRange(object set, object other)
        {
            // Every range of the other set must lie within this one. An empty other set gives
            // true.
            foreach (TextRange range in (RangeSet)other)
            {
                if (!((RangeSet)set).ContainsRange(range))
                {
                    return false;
                }
            }
            return true;
        }
        internal static bool IsRangeEmpty(object set) => ((RangeSet)set).IsEmpty();
        /// <summary>
        /// The set is walked from the start on each call. A negative index, or one at or past the
        /// count, throws.
        /// </summary>
        internal static TextRange GetRangeAt(object set, int index)
        {
            int i = 0;
            foreach (TextRange range in (RangeSet)set)
            {
                if (i++ == index)
                {
                    return range;
                }
            }
            throw new ArgumentOutOfRangeException(nameof(index));
        }

        internal static TextRange GetSelectionRange(object e) => ((RangeSelectionEventArgs)e).Range;
        internal static bool RangesDiffer(TextRange a, TextRange b) => a != b;
        internal static TextRange GetCurrentRange(object grid) => ((GridBase2)grid).CommittedRange;
        internal static void HandleRangeUpdate(object grid, GridPosition position) => ((GridBase2)grid).ApplyChange(position);
        internal static void RaiseStateChanged(object grid, EventArgs e) => ((GridBase2)grid).OnSelectionChanged(e);
        internal static void AttachSelectionItem(object grid, RangeSelectionEventArgs e) => ((GridBase2)grid).OnRangeInserted(e);
        internal static void DetachSelectionItem(object grid, RangeSelectionEventArgs e) => ((GridBase2)grid).OnRangeDeleted(e);
        internal static void ProcessRangeChange(object grid, RangeSelectionEventArgs e) => ((GridBase2)grid).OnRangeCleared(e);

        internal static object LayoutCell(object grid, TextRange range, FormatOptions mode) => RangeSelection2.Load((GridBase2)grid, range, mode);
        internal static void DisposeView(object view) => ((RangeSelection2)view).ToClipboard();
        internal static TextRange GetMetaRange(object view) => ((RangeSelection2)view).SourceRange;
        internal static void RegisterCell(object view, object grid, GridPosition target) => ((RangeSelection2)view).WriteTo((GridBase2)grid, target);
        internal static void AddRangeItem(object grid, object set)
        {
            GridBase2 owner = (GridBase2)grid;
            // Positions with no cell are skipped, and so are cells with no controller or an
            // inactive one. Each active controller commits once per position.
            foreach (GridPosition position in ((RangeSet)set).GetCellsPositions())
            {
                GridCell cell = owner.FindCell(position);
                if (cell == null || cell.GetController() == null || !cell.GetController().GetIsActive())
                {
                    continue;
                }
                cell.GetController().Commit(new CellReference(owner, position, cell));
            }
        }
        #endregion
    }
}

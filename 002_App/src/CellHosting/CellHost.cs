using System;
using System.ComponentModel;
using System.Drawing;
using App.Borders;
using CellAddressing;
using CellEvents;
using EditingOptions;
using Events.CancelableValue;
using Events.Notification;
using Events.Value;
using EventHandlers;
using EventRaising;
using GraphicsStrokes;
using GridControls;
using RangeModel;
using Ranges;
using RegionSwapEvents;

namespace CellHosting
{
    /// <summary>
    /// The selection of a grid: the focused cell, the selected cells (kept by each kind of
    /// selection in its own way) and how they are drawn. Moving the focus ends the edit on the old
    /// cell and tells the grid's and the cells' controllers.
    /// </summary>
    public abstract class CellHost
    {
        private GridBase2 grid;
        private GridPosition current = GridPosition.Empty;
        private EditingControl mode = EditingControl.EditOnEnter | EditingControl.EndEditOnValidated;
        private Color backColor = Color.FromArgb(80, SystemColors.Highlight);
        private Color focusBackColor = Color.FromArgb(40, SystemColors.Highlight);
        private CellBorder border = new CellBorder(new StrokeStyle(SystemColors.Highlight, 2f));

        public GridBase2 Grid => grid;

        public event ChangeHandler SelectionChanged;

        public event ObjectEventHandler PositionChanging;

        public event RaisedEventHandler PositionChanged;

        public virtual void AttachTo(GridBase2 grid)
        {
            this.grid = grid;
        }

        public virtual void Detach()
        {
            grid = null;
        }

        public abstract bool IsColumnSelected(int column);

        public abstract void SetColumnSelected(int column, bool selected);

        public abstract bool IsRowSelected(int row);

        public abstract void SetRowSelected(int row, bool selected);

        public abstract bool IsCellSelected(GridPosition position);

        public abstract void SetCellSelected(GridPosition position, bool selected);

        public abstract bool IsRangeSelected(TextRange range);

        public abstract void SetRangeSelected(TextRange range, bool selected);

        protected abstract void ClearSelection();

        public abstract bool IsEmpty();

        /// <summary>
        /// A copy of the selected cells.
        /// </summary>
        public abstract RangeSet Clone();

        public abstract bool IntersectsWith(TextRange range);

        [Browsable(false)]
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; Invalidate(); }
        }

        /// <summary>
        /// The fill of the focused cell.
        /// </summary>
        [Browsable(false)]
        public Color FocusBackColor
        {
            get { return focusBackColor; }
            set { focusBackColor = value; Invalidate(); }
        }

        [Browsable(false)]
        public CellBorder Border
        {
            get { return border; }
            set { border = value; Invalidate(); }
        }

        public EditingControl GetMode() => mode;

        public void SetMode(EditingControl value) => mode = value;

        public GridPosition GetCurrentCell() => current;

        public GridPosition GetPosition() => current;

        public GridPosition GetCursorPosition() => current;

        /// <summary>
        /// Raised by the selections when cells are added or removed.
        /// </summary>
        protected internal virtual void OnSelectionChanged(RegionSwapEventArgs e)
        {
            SelectionChanged?.Invoke(this, e);
            Invalidate();
        }

        /// <summary>
        /// Clears the selection; with keepCurrent the focused cell stays focused and selected,
        /// otherwise the focus is removed too.
        /// </summary>
        public void ResetSelection(bool keepCurrent)
        {
            ClearSelection();
            if (keepCurrent)
            {
                if (!current.IsEmpty())
                {
                    SetCellSelected(current, true);
                }
            }
            else
            {
                Focus(GridPosition.Empty, false);
            }
        }

        /// <summary>
        /// Whether anything is selected.
        /// </summary>
        public bool IsSelected() => !IsEmpty();

        /// <summary>
        /// Focuses the cell; with resetSelection the selection becomes that cell, otherwise the
        /// cell is added to it.
        /// </summary>
        public void SelectCell(GridPosition position, bool resetSelection)
        {
            Focus(position, resetSelection);
        }

        /// <summary>
        /// With resetSelection the cell becomes the focused, only selected cell. Without it (Ctrl
        /// held) a selected cell other than the focused one is taken out of the selection and any
        /// other cell is focused and added. False when the focus could not move.
        /// </summary>
        public bool ToggleCell(GridPosition position, bool resetSelection)
        {
            if (!resetSelection && position != current && IsCellSelected(position))
            {
                SetCellSelected(position, false);
                return true;
            }
            return Focus(position, resetSelection);
        }

        /// <summary>
        /// Starts a Shift selection: clears the selection, keeping the focused cell selected when
        /// keepCurrent is set.
        /// </summary>
        public void SetSelectionMode(bool keepCurrent)
        {
            ResetSelection(keepCurrent);
        }

        /// <summary>
        /// Selects (or with false deselects) the range, leaving the focus where it is.
        /// </summary>
        public void ExtendSelection(TextRange range, bool selected)
        {
            SetRangeSelected(range, selected);
        }

        /// <summary>
        /// A cell can take the focus when it exists inside the grid and its row and column are shown.
        /// </summary>
        public virtual bool CanReceiveFocus(GridPosition position)
        {
            if (grid == null || position.IsEmpty() || !grid.FullRange.ContainsPosition(position))
            {
                return false;
            }
            if (grid.Rows.GetHeight(position.GetRow()) <= 0 || !grid.Columns.IsColumnVisible(position.Column))
            {
                return false;
            }
            return grid.FindCell(position) != null;
        }

        /// <summary>
        /// Moves the focus; false when the old cell refuses to end its edit, a handler cancels, or
        /// the cell cannot take the focus. With resetSelection the selection becomes the new cell.
        /// </summary>
        public bool Focus(GridPosition position, bool resetSelection)
        {
            if (grid == null)
            {
                return false;
            }
            if (!position.IsEmpty())
            {
                TextRange span = grid.PositionToCellRange(position);
                if (!span.IsEmpty())
                {
                    position = span.Start;
                }
                if (!CanReceiveFocus(position))
                {
                    return false;
                }
            }
            if (position == current)
            {
                if (resetSelection && !position.IsEmpty())
                {
                    ClearSelection();
                    SetCellSelected(position, true);
                }
                return true;
            }
            GridPosition old = current;
            if (!old.IsEmpty())
            {
                CellReference leaving = new CellReference(grid, old);
                if (!leaving.Select(false))
                {
                    return false;
                }
                CancelEventArgs cancel = new CancelEventArgs();
                grid.ForwardFocusLeaving(leaving, cancel);
                if (cancel.Cancel)
                {
                    return false;
                }
            }
            CancelableValueEventArgs changing = new CancelableValueEventArgs(position.GetRow(), position.Column);
            PositionChanging?.Invoke(this, changing);
            if (changing.Cancel)
            {
                return false;
            }
            current = position;
            if (!old.IsEmpty())
            {
                grid.ForwardFocusLeft(new CellReference(grid, old), EventArgs.Empty);
                grid.InvalidateCell(old);
            }
            if (resetSelection)
            {
                ClearSelection();
            }
            if (!position.IsEmpty())
            {
                CellReference entering = new CellReference(grid, position);
                grid.ForwardFocusEntering(entering, new CancelEventArgs());
                SetCellSelected(position, true);
                grid.EnsureCellVisible(position, true);
                grid.ForwardFocusEntered(entering, EventArgs.Empty);
                grid.InvalidateCell(position);
            }
            PositionChanged?.Invoke(this, new ValueEventArgs(position.GetRow()));
            return true;
        }

        /// <summary>
        /// Focuses the first cell below and right of the frozen rows and columns that can take it.
        /// </summary>
        public bool FocusFirstCell(bool resetSelection)
        {
            if (grid == null)
            {
                return false;
            }
            for (int row = grid.ComputeFirstVisibleColumn(); row < grid.Rows.Count; row++)
            {
                for (int column = grid.ComputeLastVisibleColumn(); column < grid.Columns.Count; column++)
                {
                    GridPosition position = new GridPosition(row, column);
                    if (CanReceiveFocus(position))
                    {
                        return Focus(position, resetSelection);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Moves the focus by the given steps, skipping cells that cannot take it; with no focused
        /// cell the first cell is focused.
        /// </summary>
        public bool MoveActiveCell(int rowShift, int columnShift)
        {
            if (grid == null)
            {
                return false;
            }
            if (current.IsEmpty())
            {
                return FocusFirstCell(true);
            }
            TextRange span = grid.PositionToCellRange(current);
            int row = current.GetRow();
            int column = current.Column;
            if (!span.IsEmpty())
            {
                row = rowShift > 0 ? span.End.GetRow() : span.Start.GetRow();
                column = columnShift > 0 ? span.End.Column : span.Start.Column;
            }
            while (true)
            {
                row += rowShift;
                column += columnShift;
                GridPosition position = new GridPosition(row, column);
                if (!grid.FullRange.ContainsPosition(position) || (rowShift == 0 && columnShift == 0))
                {
                    return false;
                }
                if (CanReceiveFocus(position))
                {
                    return Focus(position, true);
                }
            }
        }

        /// <summary>
        /// Moves the focus by the steps; at the edge of the grid it goes on from the next row or
        /// column instead (int.MinValue and int.MaxValue stand for the first and last index).
        /// </summary>
        public bool MoveActiveCell(int rowShift, int columnShift, int rowResetShift, int columnResetShift)
        {
            if (MoveActiveCell(rowShift, columnShift))
            {
                return true;
            }
            if (grid == null || current.IsEmpty())
            {
                return false;
            }
            int row = Reset(current.GetRow(), rowResetShift, grid.ComputeFirstVisibleColumn(), grid.Rows.Count - 1);
            int column = Reset(current.Column, columnResetShift, grid.ComputeLastVisibleColumn(), grid.Columns.Count - 1);
            int step = rowResetShift < 0 || columnShift < 0 ? -1 : 1;
            GridPosition position = new GridPosition(row, column);
            while (grid.FullRange.ContainsPosition(position))
            {
                if (CanReceiveFocus(position))
                {
                    return Focus(position, true);
                }
                if (columnShift != 0)
                {
                    position = new GridPosition(position.GetRow(), position.Column + step);
                }
                else
                {
                    position = new GridPosition(position.GetRow() + step, position.Column);
                }
            }
            return false;
        }

        private static int Reset(int index, int shift, int first, int last)
        {
            if (shift == int.MinValue)
            {
                return first;
            }
            if (shift == int.MaxValue)
            {
                return last;
            }
            return index + shift;
        }

        /// <summary>
        /// Focuses the row in the focused column (the first column when nothing is focused).
        /// </summary>
        public void SelectRow(int row)
        {
            int column = current.IsEmpty() ? (grid == null ? 0 : grid.ComputeLastVisibleColumn()) : current.Column;
            Focus(new GridPosition(row, column), true);
        }

        /// <summary>
        /// Selects the whole row of the cell that takes the focus.
        /// </summary>
        public void SetCursorRow(int row)
        {
            SetRowSelected(row, true);
        }

        /// <summary>
        /// Draws the selection again.
        /// </summary>
        public void RefreshSelection()
        {
            Invalidate();
        }

        /// <summary>
        /// Limits a range to the grid.
        /// </summary>
        protected TextRange NormalizeRange(TextRange range)
        {
            return grid == null ? range : range.IntersectWith(grid.FullRange);
        }

        protected TextRange AdjustRange(TextRange range)
        {
            return NormalizeRange(range);
        }

        private void Invalidate()
        {
            if (grid != null)
            {
                grid.Invalidate();
            }
        }
    }
}

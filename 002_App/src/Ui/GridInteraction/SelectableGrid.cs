/*
 * Turns mouse input on a grid into cell selection and keeps it following the pointer. A press with
 * a button in PressedButtons selects, toggles or extends the selection, then starts a 100 ms timer
 * bound to that grid. While the current row item is selected, mouse moves clamp the pointer to the
 * visible rows and columns and apply the result as the hover cell. On each tick the timer updates
 * the grid's mouse point and replays the last recorded move at the current pointer position.
 * Mouse-up with a tracked button, a double click, or a disposed or unfocused grid stops tracking.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CellAddressing;
using CellEvents;
using CellLayout;
using CellHosting;
using ColumnCollections;
using ColumnVisibility;
using ControlFlags;
using GridBase;
using GridControls;
using RangeModel;

namespace Ui.GridInteraction
{
	public partial class SelectableGrid : InteractiveControlBase
	{
		public static object Instance = new SelectableGrid();

		/// <summary>
		/// Created on the first tracked press and reused after that, so the tick handler is
		/// attached only once.
		/// </summary>
		private object timer;
		/// <summary>
		/// Non-null only between StartTracking and StopTracking, and timer ticks do nothing while
		/// it is null.
		/// </summary>
		private object activeGrid;
		private CellReference lastCell;
		/// <summary>
		/// Together with lastCell, this holds the last mouse move that passed every check in
		/// OnMouseMove while tracking, and the timer replays it.
		/// </summary>
		private object lastMouseArgs;
		private MouseButtons pressedButtons;

		public MouseButtons PressedButtons
		{
			get { return pressedButtons; }
			set { pressedButtons = value; }
		}

		public override void OnMouseDown(CellReference a, MouseEventArgs b)
		{
			base.OnMouseDown(a, b);

			// Filters the press by the allowed buttons. For example, if PressedButtons is Left, a
			// right click gives Left & Right = None and is ignored.
			var buttons = GetButton(b) & PressedButtons;
			if (buttons == MouseButtons.None)
				return;

			if (a.Position.GetRow() < GetRowLimit(a.Grid) || a.Position.Column < GetColumnLimit(a.Grid))
				return;

			GridBase2 grid = a.Grid;
			var rowItem = GetRowItem(grid);

			// Toggle needs Ctrl and the MultiSelect display flag. Extend needs Shift, the
			// RangeSelect flag and a selected current row item.
			bool toggle = (GetModifierKeys() & Keys.Control) == Keys.Control &&
				(GetRowFlags(grid) & CellEditor.MultiSelect) == CellEditor.MultiSelect;
			bool extend = (GetModifierKeys() & Keys.Shift) == Keys.Shift &&
				(GetRowFlags(grid) & CellEditor.RangeSelect) == CellEditor.RangeSelect &&
				IsRowSelected(rowItem);

			if (extend)
			{
				SetSelectionMode(rowItem, true);
				// Extends from the current cell to the clicked cell.
				var range = new TextRange(GetCurrentCell(rowItem), a.Position);
				ExtendSelection(rowItem, range, true);
			}
			else
			{
				bool keepSelection = IsRowSelected(rowItem) && toggle;
				// SelectCell(pos, false) runs only for a Ctrl-toggle on an already selected cell
				// that is not the current cell. Every other case goes to ToggleCell, which gets
				// false only when toggling on a selected row item.
				if (!toggle || !IsCellSelected(rowItem, a.Position) || !IsDifferentCell(GetCurrentCell(rowItem), a.Position))
					ToggleCell(rowItem, a.Position, !keepSelection);
				else
					SelectCell(rowItem, a.Position, false);
			}

			// Every press that gets past the button and limit checks starts tracking, including
			// range extension.
			StartTracking(grid);
		}

		public override void OnMouseUp(CellReference a, MouseEventArgs b)
		{
			base.OnMouseUp(a, b);

			// Releasing a button that can start a drag (one in PressedButtons) ends it.
			if ((GetButton(b) & PressedButtons) != MouseButtons.None)
			{
				EndRowEdit(a.Grid);
				StopTracking();
			}
		}

		public override void OnMouseMove(CellReference a, MouseEventArgs b)
		{
			// Clearing on entry means a recorded move is used once. A replayed move comes back
			// through here and is recorded again only if it still passes the checks below.
			if (activeGrid != null && lastMouseArgs != null)
			{
				lastCell = CellReference.Empty;
				lastMouseArgs = null;
			}

			base.OnMouseMove(a, b);

			if (!IsRowSelected(GetRowItem(a.Grid)))
				return;

			// Continues only when the grid has an anchor cell equal to the current cell.
			GridPosition anchor = GetAnchorCell(a.Grid);
			if (anchor.IsEmpty() || IsDifferentCell(anchor, GetCurrentCell(GetRowItem(a.Grid))))
				return;

			var rows = (GridRowModel)GetRowCollection(a.Grid);
			var columns = (ColumnLayoutBase)GetColumns(a.Grid);

			int? lastRow = rows.GetLastVisibleRow();
			int? lastColumn = columns.GetLastVisibleColumnIndex();
			int? firstRow = rows.GetFirstRowBelowViewport();
			int? firstColumn = columns.GetFirstVisibleColumnIndex();

			int? row = rows.FindRowAtPosition(GetMouseY(b));
			int? column = columns.FindColumnAtPosition(GetMouseX(b));

			// A pointer outside every row maps to the last visible row when Y is at least 0, and
			// to the first row below the viewport when Y is negative. For example, Y = -5 gives
			// firstRow.
			if (!row.HasValue)
				row = GetMouseY(b) >= 0 ? lastRow : firstRow;

			if (!column.HasValue)
				column = GetMouseX(b) >= 0 ? lastColumn : firstColumn;

			if (!column.HasValue || !row.HasValue)
				return;

			// Each clamp runs only when its bound is non-null, keeping the cell within the first
			// and last visible row and column.
			if (lastRow.HasValue && row.Value > lastRow.Value)
				row = lastRow;

			if (lastColumn.HasValue && column.Value > lastColumn.Value)
				column = lastColumn;

			if (firstRow.HasValue && row < firstRow.Value)
				row = firstRow;

			if (firstColumn.HasValue && column < firstColumn.Value)
				column = firstColumn;

			var cell = new GridPosition(row.Value, column.Value);

			// Goes on only if the clamped cell gives the same GetSelectionKind result as the
			// current cell.
			if (GetCellBounds(a.Grid, cell) != GetCellBounds(a.Grid, GetCurrentCell(GetRowItem(a.Grid))))
				return;

			// The hover cell is applied even when no press is being tracked, but the move is
			// recorded only during tracking.
			SetHoverCell(a.Grid, cell);

			if (activeGrid == null)
				return;

			lastCell = a;
			lastMouseArgs = b;
		}

		public override void OnDoubleClick(CellReference a, EventArgs b)
		{
			base.OnDoubleClick(a, b);
			StopTracking();
		}

		private void StartTracking(GridBase2 grid)
		{
			activeGrid = grid;

			if (timer == null)
			{
				timer = new Timer();
				SetTimerInterval(timer, 100);
				AddTickHandler(timer, new EventHandler(OnTimerTick));
			}

			SetTimerEnabled(timer, true);
		}

		private void StopTracking()
		{
			// The timer is only disabled, not disposed, so the next press reuses it.
			if (timer != null)
				SetTimerEnabled(timer, false);

			activeGrid = null;
			lastMouseArgs = null;
			lastCell = CellReference.Empty;
		}

		private void OnTimerTick(object sender, EventArgs e)
		{
			if (activeGrid == null)
				return;

			// Stopping here keeps ticks from acting on a disposed grid or one that has lost focus.
			if (IsControlDisposed(activeGrid) || !IsControlFocused(activeGrid))
			{
				StopTracking();
				return;
			}

			// Control.MousePosition is in screen coordinates, so it is converted to the grid's
			// client coordinates before use.
			var point = ToClientPoint(activeGrid, GetMousePosition());
			UpdateRowPoint(activeGrid, point);

			if (lastMouseArgs == null)
				return;

			// Builds new args at the current pointer but keeps the recorded button, click count
			// and wheel delta.
			RaiseMouseMove(this, lastCell, new MouseEventArgs(GetButton(lastMouseArgs), GetClickCount(lastMouseArgs), point.X, point.Y, GetWheelDelta(lastMouseArgs)));
		}

		internal static MouseButtons GetButton(object a)
		{
			return ((MouseEventArgs)a).Button;
		}

		internal static int GetRowLimit(object a)
		{
			return ((GridBase2)a).ComputeFirstVisibleColumn();
		}

		internal static int GetColumnLimit(object a)
		{
			return ((GridBase2)a).ComputeLastVisibleColumn();
		}

		internal static Keys GetModifierKeys()
		{
			return Control.ModifierKeys;
		}

		internal static CellEditor GetRowFlags(object a)
		{
			return ((GridBase2)a).DisplayMode;
		}

		internal static object GetRowItem(object a)
		{
			return ((GridBase2)a).CurrentRowItem;
		}

		internal static bool IsRowSelected(object a)
		{
			return ((CellHost)a).IsSelected();
		}

		internal static bool IsCellSelected(object a, GridPosition b)
		{
			return ((CellHost)a).IsCellSelected(b);
		}

		internal static GridPosition GetCurrentCell(object a)
		{
			return ((CellHost)a).GetCurrentCell();
		}

		internal static bool IsDifferentCell(GridPosition a, GridPosition b)
		{
			// Uses GridPosition's != operator.
			return a != b;
		}

		internal static void SelectCell(object a, GridPosition b, bool c)
		{
			((CellHost)a).SelectCell(b, c);
		}

		internal static bool ToggleCell(object a, GridPosition b, bool c)
		{
			return ((CellHost)a).ToggleCell(b, c);
		}

		internal static void SetSelectionMode(object a, bool b)
		{
			((CellHost)a).SetSelectionMode(b);
		}

		internal static void ExtendSelection(object a, TextRange b, bool c)
		{
			((CellHost)a).ExtendSelection(b, c);
		}

		internal static void EndRowEdit(object a)
		{
			((GridBase2)a).CommitSelection();
		}

		internal static GridPosition GetAnchorCell(object a)
		{
			return ((GridBase2)a).AnchorCell;
		}

		internal static object GetRowCollection(object a)
		{
			return ((GridBase2)a).Rows;
		}

		internal static object GetColumns(object a)
		{
			return ((GridBase2)a).Columns;
		}

		internal static int GetMouseY(object a)
		{
			return ((MouseEventArgs)a).Y;
		}

		internal static int GetMouseX(object a)
		{
			return ((MouseEventArgs)a).X;
		}

		internal static CellBounds GetCellBounds(object a, GridPosition b)
		{
			return ((GridBase2)a).GetSelectionKind(b);
		}

		internal static void SetHoverCell(object a, GridPosition b)
		{
			((GridBase2)a).ApplyChange(b);
		}

		internal static void SetTimerInterval(object a, int b)
		{
			((Timer)a).Interval = b;
		}

		internal static void SetTimerEnabled(object a, bool b)
		{
			((Timer)a).Enabled = b;
		}

		internal static bool IsControlDisposed(object a)
		{
			return ((Control)a).IsDisposed;
		}

		internal static bool IsControlFocused(object a)
		{
			return ((Control)a).Focused;
		}

		internal static Point GetMousePosition()
		{
			return Control.MousePosition;
		}

		internal static Point ToClientPoint(object a, Point b)
		{
			return ((Control)a).PointToClient(b);
		}

		internal static void UpdateRowPoint(object a, Point b)
		{
			((GridBase2)a).UpdateMousePoint(b);
		}

		internal static int GetClickCount(object a)
		{
			return ((MouseEventArgs)a).Clicks;
		}

		internal static int GetWheelDelta(object a)
		{
			return ((MouseEventArgs)a).Delta;
		}

		/// <summary>
		/// Calls the virtual OnMouseMove, so any override runs for replayed moves as well.
		/// </summary>
		internal static void RaiseMouseMove(object a, CellReference b, object c)
		{
			((InteractiveControlBase)a).OnMouseMove(b, (MouseEventArgs)c);
		}
	}
}

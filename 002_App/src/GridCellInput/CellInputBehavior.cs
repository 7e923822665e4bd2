using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Cells;
using CellAddressing;
using CellEvents;
using ColumnCollections;
using ColumnVisibility;
using Editors;
using GridBase;
using GridControls;
using CellHosting;

namespace GridCellInput
{
	/// <summary>
	/// Cell behaviour that starts editing on F2, typed printable characters, click, double-click or
	/// activation, each gated by a flag from the cell editor's formatter. Cells without an editor
	/// are left alone.
	/// </summary>
	public class CellInputBehavior : InteractiveControlBase
	{
		/// <summary>
		/// Shared instance, built once by the static constructor after bootstrap has run.
		/// </summary>
		public static readonly object Instance;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CellInputBehavior()
		{
			RunBootstrap();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static CellInputBehavior()
		{
			RunBootstrap();
			// Created after RunBootstrap so the instance constructor's own bootstrap call finds
			// initialization already done.
			Instance = new CellInputBehavior();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnKeyDown(CellReference cell, KeyEventArgs e)
		{
			base.OnKeyDown(cell, e);

			// Only F2 is handled here; other keys stay with the base behaviour.
			if (GetKeyCode(e) != Keys.F2)
			{
				return;
			}

			object editor = GetCellValueSource(cell.Element);
			if (editor == null)
			{
				return;
			}

			// The key is marked handled before committing so F2 is not processed again further
			// along.
			if ((GetCellFlags(editor) & CellFlags.Delete) == CellFlags.Delete)
			{
				SetKeyHandled(e, true);
				cell.TryCommit();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnKeyPress(CellReference cell, KeyPressEventArgs e)
		{
			base.OnKeyPress(cell, e);

			object editor = GetCellValueSource(cell.Element);
			if (editor == null)
			{
				return;
			}

			// Typing starts an edit only when the editor carries AcceptsReturn.
			if ((GetCellFlags(editor) & CellFlags.AcceptsReturn) != CellFlags.AcceptsReturn)
			{
				return;
			}

			if (cell.IsCellEmpty())
			{
				return;
			}

			// Control characters such as backspace or escape never start an edit, so they keep
			// their normal meaning.
			if (IsControlChar(GetKeyChar(e)))
			{
				return;
			}

			// The editor is fetched again after TryCommit rather than reusing the earlier
			// reference, so the typed character goes to the editor current after commit.
			SetPressHandled(e, true);
			cell.TryCommit();
			AppendTypedChar(GetCellValueSource(cell.Element), GetKeyChar(e));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnDoubleClick(CellReference cell, EventArgs e)
		{
			base.OnDoubleClick(cell, e);

			object editor = GetCellValueSource(cell.Element);
			if (editor == null)
			{
				return;
			}

			if ((GetCellFlags(editor) & CellFlags.Double) != CellFlags.Double)
			{
				return;
			}

			// Double-click edits only the cell that is already selected; a double-click elsewhere
			// just moves the selection.
			if (AreAddressesEqual(GetCellAddress(GetSelectedCell(cell.Grid)), cell.Position))
			{
				cell.TryCommit();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnClick(CellReference cell, EventArgs e)
		{
			base.OnClick(cell, e);

			object editor = GetCellValueSource(cell.Element);
			if (editor == null)
			{
				return;
			}

			if ((GetCellFlags(editor) & CellFlags.Click) != CellFlags.Click)
			{
				return;
			}

			// Same rule as double-click: a first click on a cell selects it, and only a click on
			// the selected cell starts editing.
			if (AreAddressesEqual(GetCellAddress(GetSelectedCell(cell.Grid)), cell.Position))
			{
				cell.TryCommit();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnActivated(CellReference cell, EventArgs e)
		{
			base.OnActivated(cell, e);
			// Runs before the editor check, so every activated cell gets this call even when no
			// edit starts.
			SetCellState(cell.Grid, cell.Position, false);

			object editor = GetCellValueSource(cell.Element);
			if (editor != null && (GetCellFlags(editor) & CellFlags.Visible) == CellFlags.Visible)
			{
				cell.TryCommit();
			}

			// The grid can be null here; the repaint is skipped in that case.
			if (cell.Grid != null)
			{
				InvalidateGridCell(cell.Grid, cell.Position);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnLoaded(CellReference cell, EventArgs e)
		{
			base.OnLoaded(cell, e);

			if (cell.Grid != null)
			{
				InvalidateGridCell(cell.Grid, cell.Position);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnValueChanged(CellReference cell, EventArgs e)
		{
			base.OnValueChanged(cell, e);

			if (cell.Grid != null)
			{
				InvalidateGridCell(cell.Grid, cell.Position);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnVisibleChanged(CellReference cell, EventArgs e)
		{
			base.OnVisibleChanged(cell, e);
			// The selected host refreshes its selection display whenever a cell's visibility
			// changes.
			RefreshCellHost(GetSelectedCell(cell.Grid));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void OnSelectionChanging(CellReference cell, CancelEventArgs e)
		{
			base.OnSelectionChanging(cell, e);
			RefreshCellHost(GetSelectedCell(cell.Grid));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool CanProcessEvent(CellReference cell, EventArgs e)
		{
			// Events for cells in hidden columns or rows are dropped before the base checks run.
			if (!IsColumnShown(GetGridColumns(cell.Grid), cell.Position.Column))
			{
				return false;
			}

			// Despite its name, IsColumnIndexValid tests whether the row is visible.
			if (!IsColumnIndexValid(GetGridRows(cell.Grid), cell.Position.GetRow()))
			{
				return false;
			}

			return base.CanProcessEvent(cell, e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Keys GetKeyCode(object args)
		{
			return ((KeyEventArgs)args).KeyCode;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCellValueSource(object cell)
		{
			return ((global::Controls.Views.GridCell)cell).GetController();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static CellFlags GetCellFlags(object editor)
		{
			return ((ValueEditorControl)editor).GetFormatter();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetKeyHandled(object args, bool handled)
		{
			((KeyEventArgs)args).Handled = handled;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static char GetKeyChar(object args)
		{
			return ((KeyPressEventArgs)args).KeyChar;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsControlChar(char value)
		{
			return char.IsControl(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetPressHandled(object args, bool handled)
		{
			((KeyPressEventArgs)args).Handled = handled;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AppendTypedChar(object editor, char value)
		{
			((ValueEditorControl)editor).ProcessKeyPress(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSelectedCell(object grid)
		{
			return ((GridBase2)grid).Host;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static GridPosition GetCellAddress(object host)
		{
			return ((CellHost)host).GetPosition();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool AreAddressesEqual(GridPosition first, GridPosition second)
		{
			// Uses GridPosition's == operator, so equality follows whatever that type defines.
			return first == second;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool SetCellState(object grid, GridPosition position, bool value)
		{
			return ((GridBase2)grid).EnsureCellVisible(position, value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InvalidateGridCell(object grid, GridPosition position)
		{
			((GridBase2)grid).InvalidateCell(position);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RefreshCellHost(object host)
		{
			((CellHost)host).RefreshSelection();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetGridColumns(object grid)
		{
			return ((GridBase2)grid).Columns;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsColumnShown(object columns, int column)
		{
			return ((ColumnLayoutBase)columns).IsColumnVisible(column);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetGridRows(object grid)
		{
			return ((GridBase2)grid).Rows;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsColumnIndexValid(object rows, int row)
		{
			return ((GridRowModel)rows).IsRowVisible(row);
		}

		/// <summary>
		/// Shared initialization called from both constructors; must run before any instance is
		/// used.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RunBootstrap()
		{
			Diagnostics2.Bootstrapper.Initialize();
		}
	}
}

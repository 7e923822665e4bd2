/*
 * Tracks a grid selection as a set of whole rows, so each cell query or change is mapped to its
 * row and columns cannot be selected. AttachTo adds a painter rule to the grid's data source list
 * and Detach removes that same instance, so the two calls pair up on one grid. Row changes update
 * the row range set and then raise a selection-changed event that carries the added and removed
 * ranges. Clone spreads the row set across every current column to give a cell-level range set.
 * Small static helpers cast the object-typed fields and grid parts to their concrete types.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using App.Rules;
using CellAddressing;
using ColumnCollections;
using ColumnVisibility;
using GridControls;
using GridPainting;
using Localization3;
using RangeModel;
using RegionSwapEvents;
using CellHosting;
using CellRangeSet = global::Ranges.RangeSet;
using RowRangeSet = Ranges.RangeSet;

namespace App.Selection;

public partial class GridSelectionModel : CellHost
{
	/// <summary>
	/// Painter rule created on attach; it stays in the grid's rule list until Detach removes this
	/// same instance.
	/// </summary>
	private object cellPainter;

	/// <summary>
	/// Row range set holding the selected rows, typed as object and cast to the row range set type
	/// inside each helper.
	/// </summary>
	private object selectedRows;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void AttachTo(GridBase2 grid)
	{
		base.AttachTo(grid);
		cellPainter = new GridCellPainter(this);
		((List<RuleBase>)GetRowsList(Grid)).Add((RuleBase)cellPainter);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void Detach()
	{
		((List<RuleBase>)GetRowsList(Grid)).Remove((RuleBase)cellPainter);
		base.Detach();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override bool IsColumnSelected(int row)
	{
		// This model selects whole rows only, so no column ever reports as selected.
		return false;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void SetColumnSelected(int row, bool expanded)
	{
		// Throws with a message looked up in the string table.
		throw new Exception(StringTable.GetFormatName(220428));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override bool IsRowSelected(int row)
	{
		return ContainsIndex(selectedRows, row);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void SetRowSelected(int row, bool selected)
	{
		// The row's cell range is fetched once so the same range is used for both the set update
		// and the event.
		TextRange rowRange = GetRowAt(GetRowData(Grid), row);
		if (selected)
		{
			// An already-selected row returns early, so no duplicate event is raised; the deselect
			// branch below does the same for rows that are not selected.
			if (ContainsIndex(selectedRows, row))
			{
				return;
			}
			AddSelection(selectedRows, rowRange);
			RaiseSelectionChanged(this, new RegionSwapEventArgs(rowRange, TextRange.Empty));
		}
		else
		{
			if (!ContainsIndex(selectedRows, row))
			{
				return;
			}
			// Removes the row's range from the set; the event then reports it as removed with
			// nothing added.
			MergeRange(selectedRows, rowRange);
			RaiseSelectionChanged(this, new RegionSwapEventArgs(TextRange.Empty, rowRange));
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override bool IsCellSelected(GridPosition position)
	{
		// A cell counts as selected exactly when its whole row is selected.
		return IsRowSelected(this, position.GetRow());
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void SetCellSelected(GridPosition position, bool selected)
	{
		SetRowSelected(this, position.GetRow(), selected);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override bool IsRangeSelected(TextRange range)
	{
		// Checks each row from start to end inclusive. For rows 3 to 5 with row 4 unselected, it
		// returns false at row 4; if the end row is before the start row, the loop never runs and
		// the result is true.
		for (int row = range.Start.GetRow(); row <= range.End.GetRow(); row++)
		{
			if (!IsRowSelected(this, row))
			{
				return false;
			}
		}
		return true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private TextRange ToFullRowRange(TextRange range)
	{
		// Keeps the same rows but spans columns 0 through count-1, so with 5 columns the rows 2..4
		// become (2,0)-(4,4); with zero columns the end column is -1.
		return new TextRange(range.Start.GetRow(), 0, range.End.GetRow(), checked(GetColumnCount(GetColumns(Grid)) - 1));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void SetRangeSelected(TextRange range, bool selected)
	{
		// Unlike SetRowSelected, this path raises an event even when nothing changes.
		TextRange rowRange = ToFullRowRange(range);
		if (!selected)
		{
			MergeRange(selectedRows, rowRange);
			RaiseSelectionChanged(this, new RegionSwapEventArgs(TextRange.Empty, rowRange));
		}
		else
		{
			AddSelection(selectedRows, rowRange);
			RaiseSelectionChanged(this, new RegionSwapEventArgs(rowRange, TextRange.Empty));
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void ClearSelection()
	{
		// The snapshot is taken before the reset so the event can report the previous selection as
		// removed; taken after the reset, it would be empty.
		CellRangeSet previousSelection = (CellRangeSet)GetSelectionOf(this);
		ResetSelection(selectedRows);
		// The added side is null because clearing adds nothing.
		RaiseSelectionChanged(this, new RegionSwapEventArgs((CellRangeSet)null, previousSelection));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override bool IsEmpty()
	{
		return IsSelectionEmpty(selectedRows);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override CellRangeSet Clone()
	{
		CellRangeSet selection = new CellRangeSet();
		// With zero columns there are no cells to report, so an empty set is returned.
		if (GetColumnCount(GetColumns(Grid)) != 0)
		{
			// Each stored row range is expanded to cell ranges covering columns 0 up to the column
			// count, then unioned into the result.
			foreach (TextRange range in ((RowRangeSet)selectedRows).GetRangesForColumns(0, GetColumnCount(GetColumns(Grid))))
			{
				UnionRange(selection, ToCellRange(range));
			}
		}
		return selection;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override bool IntersectsWith(TextRange range)
	{
		// Stops at the first selected row; a range whose end row is before its start row returns
		// false.
		for (int row = range.Start.GetRow(); row <= range.End.GetRow(); row++)
		{
			if (IsRowSelected(this, row))
			{
				return true;
			}
		}
		return false;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetRowsList(object grid)
	{
		return ((GridBase2)grid).GetDataSource();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool ContainsIndex(object rangeSet, int index)
	{
		return ((RowRangeSet)rangeSet).ContainsValue(index);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetRowData(object grid)
	{
		return ((GridBase2)grid).Rows;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static TextRange GetRowAt(object rows, int row)
	{
		return ((GridRowModel)rows).GetRowCellRange(row);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object AddSelection(object rangeSet, TextRange range)
	{
		return ((RowRangeSet)rangeSet).AddAndMerge(range);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void RaiseSelectionChanged(object host, object args)
	{
		((CellHost)host).OnSelectionChanged((RegionSwapEventArgs)args);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object MergeRange(object rangeSet, TextRange range)
	{
		return ((RowRangeSet)rangeSet).Remove(range);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool IsRowSelected(object host, int row)
	{
		// Dispatches through the virtual CellHost method, so instance code that passes this
		// reaches the override above.
		return ((CellHost)host).IsRowSelected(row);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetRowSelected(object host, int row, bool selected)
	{
		((CellHost)host).SetRowSelected(row, selected);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetColumns(object grid)
	{
		return ((GridBase2)grid).Columns;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static int GetColumnCount(object columns)
	{
		return ((ColumnLayoutBase)columns).Count;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetSelectionOf(object host)
	{
		// Goes through the virtual Clone, so for this model the result is the row selection
		// expanded to cells.
		return ((CellHost)host).Clone();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object ResetSelection(object rangeSet)
	{
		return ((RowRangeSet)rangeSet).Reset();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool IsSelectionEmpty(object rangeSet)
	{
		return ((RowRangeSet)rangeSet).IsEmpty();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool UnionRange(object rangeSet, TextRange range)
	{
		return ((CellRangeSet)rangeSet).Union(range);
	}
}

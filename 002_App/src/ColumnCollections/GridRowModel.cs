/*
 * Maps per-row heights to vertical pixel positions for a grid and adjusts those heights.
 * Subclasses store each row's height and auto-size flags. This class adds them up into row tops,
 * hit tests and visible-row lookups. Positions always start with the leading rows, Grid.LeftColumn
 * of them, placed from zero. The rows after them start at the row index that
 * GetFirstRowBelowViewport derives from the scroll offset, so most position queries depend on the
 * owner's current scroll state. Auto-size methods measure cells through the owner grid and write
 * the results back through SetHeight. Bulk changes run between SuspendLayout and ResumeLayout, so
 * the owner's layout is reset once, when the outermost suspension ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Controls.Views;
using CellAddressing;
using CellEvents;
using RangeModel;
using DrawingModel;
using LayoutTypes;
using GridControls;
using ColumnVisibility;
using Diagnostics2;
using Localization3;

namespace ColumnCollections
{
	public abstract partial class GridRowModel
	{
		/// <summary>
		/// Owner grid, kept as object and cast back to GridBase2 on every Grid access.
		/// </summary>
		private object grid;
		/// <summary>
		/// Nesting depth of SuspendLayout calls; layout is raised only when it is back at zero.
		/// </summary>
		private int layoutSuspendCount;
		/// <summary>
		/// Number of rows; every loop in this class bounds its row index by this value.
		/// </summary>
		public abstract int Count { get; }

		/// <summary>
		/// Height of the given row; zero is treated throughout as hidden.
		/// </summary>
		public abstract int GetHeight(int p0);

		public abstract void SetHeight(int p0, int p1);

		/// <summary>
		/// Flags such as Enabled, VisibleOnly, Fixed and Fill, tested bitwise by the sizing
		/// methods.
		/// </summary>
		public abstract AutoSizeMode GetAutoSizeMode(int p0);

		/// <summary>
		/// Bootstrapper initialization runs before any field is set; the owner is stored last.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public GridRowModel(GridBase2 owner)
		{
			InitializeDependencies();
			layoutSuspendCount = 0;
			InitializeInstance(this);
			grid = owner;
		}

		public GridBase2 Grid
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return (GridBase2)grid;
			}
		}

		/// <summary>
		/// Returns every row that overlaps or touches the span, leading rows included.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public List<int> GetRowIndexesInRange(int start, int length)
		{
			return CollectRowsInRange(start, length, true, true);
		}

		/// <summary>
		/// Returns the leading rows that meet [start, start+length] and then the scrolled rows from
		/// the first scrolled row on. Both ends are inclusive, so a row whose bottom equals start
		/// still counts. With 10-pixel rows, no leading rows and no scroll, start 10 and length 1
		/// give end 11. Row 0 (0..10) touches the span and row 1 (10..20) overlaps it, so the
		/// result is [0, 1]. With includePartial false, a row must lie wholly inside the span.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public List<int> CollectRowsInRange(int start, int length, bool includePartial, bool includeFrozen)
		{
			int end = checked(start + length);
			List<int> rows = new List<int>();
			int row = 0;
			int top;
			int bottom;
			// Leading rows are tested but only added when includeFrozen is set; each loop stops at
			// the first row whose bottom passes end.
			for (; row < Grid.LeftColumn && row < Count; row = checked(row + 1))
			{
				top = GetRowTop(row);
				bottom = checked(top + GetHeight(row));
				if (end >= top && start <= bottom && (includePartial || (bottom <= end && top >= start))) if (includeFrozen) rows.Add(row);
				if (bottom > end)
				{
					break;
				}
			}

			// Rows between the leading rows and the first scrolled row are never examined, so rows
			// scrolled out of view are not returned.
			int? firstScrolled = GetFirstRowBelowViewport();
			if (firstScrolled.HasValue)
			{

				for (int index = firstScrolled.Value; index < Count; index = checked(index + 1))
				{
					top = GetRowTop(index);
					bottom = checked(top + GetHeight(index));
					if (end >= top && start <= bottom && (includePartial || (bottom <= end && top >= start)))
					{
						rows.Add(index);
					}

					if (bottom > end)
					{
						break;
					}
				}
			}

			return rows;
		}

		/// <summary>
		/// Uses a one-pixel span, so at a boundary between two rows the upper row wins, as in the 0
		/// and 1 example above.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public int? FindRowAtPosition(int position)
		{
			List<int> rows = GetRowIndexesInRange(position, 1);
			if (rows.Count == 0) return null; else return rows[0];
		}

		/// <summary>
		/// Index of the first row after the leading rows, moved down by the vertical scroll offset
		/// in rows; null once that index reaches Count.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public int? GetFirstRowBelowViewport()
		{
			int row = checked(Grid.ScrollOffset.Y + Grid.LeftColumn);
			if (!(row < Count)) return null; else return row;
		}

		/// <summary>
		/// Adds heights downward from the first scrolled row and returns the first row whose bottom
		/// reaches the visible area's bottom. If the rows run out first, it returns Count - 1.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public int? GetLastVisibleRow()
		{
			int? first = GetFirstRowBelowViewport();
			if (!first.HasValue) return null; else
			{
				Rectangle bounds = Grid.GetVisibleArea();
				int bottom = GetRowTop(first.Value);
				int row = first.Value;
				for (;row < Count;row = checked(row + 1))
				{

					bottom = checked(bottom + GetHeight(row));
					if (!(bottom < bounds.Bottom)) return row;
				}

				return checked(row - 1);
			}
		}

		/// <summary>
		/// Resizes one row. Unless its mode has both Enabled and VisibleOnly, every column is
		/// measured. Otherwise the row is measured only when it is in view, and only across the
		/// columns from the lowest to the highest visible index.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void UpdateRowAutoSize(int row)
		{
			int firstColumn = 0;
			int lastColumn = checked(GetColumnCount(GetColumns(Grid)) - 1);
			bool allColumns = !((GetRowAutoSizeMode(this, row) & (AutoSizeMode.Enabled | AutoSizeMode.VisibleOnly)) == (AutoSizeMode.Enabled | AutoSizeMode.VisibleOnly));
			if (allColumns)
			{
				ApplyRowHeight(row, true, firstColumn, lastColumn);
				return;
			}

			// A VisibleOnly row outside the view keeps its current height.
			bool rowInView = Grid.GetViewRowIndices(true).Contains(row);
			if (!rowInView)
			{
				return;
			}

			List<int> columns = Grid.GetViewColumnIndices(true);
			// After sorting, the first and last entries are the lowest and highest visible column
			// indices; columns in between that are not visible are still measured.
			SortRows(columns);
			if (GetListCount(columns) == 0)
			{
				return;
			}

			firstColumn = columns[0];
			lastColumn = columns[checked(GetListCount(columns) - 1)];
			ApplyRowHeight(row, true, firstColumn, lastColumn);
		}

		/// <summary>
		/// Writes a computed height only when the row has the Enabled flag and its height is above
		/// zero, so hidden rows stay hidden.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ApplyRowHeight(int row, bool useCellWidth, int firstColumn, int lastColumn)
		{
			bool skip = (GetRowAutoSizeMode(this, row) & AutoSizeMode.Enabled) != AutoSizeMode.Enabled;
			if (!skip)
			{
				skip = !IsRowVisible(row);
			}

			if (skip)
			{
				return;
			}

			SetRowHeight(this, row, ComputeRowHeight(row, useCellWidth, firstColumn, lastColumn));
		}

		/// <summary>
		/// Returns the largest measured cell height across the columns, with Grid.LeftPadding as
		/// the floor. A Fixed row returns that floor without measuring. Null cells are skipped.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public int ComputeRowHeight(int row, bool useCellWidth, int firstColumn, int lastColumn)
		{
			int height = GetLeadingRowCount(Grid);
			if ((GetRowAutoSizeMode(this, row) & AutoSizeMode.Fixed) == AutoSizeMode.Fixed)
			{
				return height;
			}

			for (int column = firstColumn; column <= lastColumn; column = checked(column + 1))
			{
				GridCell cell = (GridCell)GetGridCell(Grid, row, column);
				if (cell == null)
				{
					continue;
				}

				GridPosition position = new GridPosition(row, column);
				Size available = Size.Empty;
				if (useCellWidth)
				{
					// The width limit is the size of the cell range that contains this position,
					// so a cell spanning columns is measured against the combined width; otherwise
					// the width stays zero.
					available.Width = GetCellRangeSize(Grid, GetCellRangeAtPosition(Grid, position)).Width;
				}

				CellReference reference = new CellReference(Grid, position, cell);
				Size size = reference.ComputeSize(available);
				if (size.Height <= height)
				{
					continue;
				}

				height = size.Height;
			}

			return height;
		}

		/// <summary>
		/// Sizes every row against every column.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void AutoSizeAllRows(bool useCellWidth)
		{
			AutoSizeRowRange(useCellWidth, 0, checked(GetColumnCount(GetColumns(Grid)) - 1));
		}

		/// <summary>
		/// One suspension covers the whole loop, so layout is raised once at the end instead of
		/// once per row.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void AutoSizeRowRange(bool useCellWidth, int firstColumn, int lastColumn)
		{
			SuspendLayout();
			for (int row = 0; row < GetRowCount(this); row = checked(row + 1))
			{
				ApplyRowHeight(row, useCellWidth, firstColumn, lastColumn);
			}

			ResumeLayout();
		}

		/// <summary>
		/// Grows rows to fill empty space below the last row, but only when all rows already fit in
		/// the viewport and the last row ends above the viewport height. The leftover space is
		/// split evenly among visible rows with the Fill flag. The division is integer: with height
		/// 300, last bottom 250 and 3 Fill rows, each grows by 16 and 2 pixels stay unused.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public virtual void StretchToFit()
		{
			SuspendLayout();
			Rectangle bounds = GetViewportBounds(Grid);
			if (GetRowCount(this) > 0 && bounds.Height > 0)
			{
				List<int> rowsInView = GetRowIndexesInRange(bounds.Y, bounds.Height);
				if (!(GetListCount(rowsInView) < GetRowCount(this)))
				{
					int? lastBottom = GetRowEnd(checked(GetRowCount(this) - 1));
					if (lastBottom.HasValue && bounds.Height > lastBottom.Value)
					{
						int fillCount = 0;
						// First pass counts the rows that will share the space, so the split size
						// is known before any height changes.
						for (int row = 0; row < GetRowCount(this); row = checked(row + 1))
						{
							if ((GetRowAutoSizeMode(this, row) & AutoSizeMode.Fill) == AutoSizeMode.Fill && IsRowVisible(row))
							{
								fillCount = checked(fillCount + 1);
							}
						}

						if (fillCount > 0)
						{
							int extra = checked(bounds.Height - lastBottom.Value) / fillCount;
							for (int row = 0; row < GetRowCount(this); row = checked(row + 1))
							{
								if ((GetRowAutoSizeMode(this, row) & AutoSizeMode.Fill) == AutoSizeMode.Fill && IsRowVisible(row))
								{
									SetRowHeight(this, row, checked(GetRowHeight(this, row) + extra));
								}
							}
						}
					}
				}
			}

			ResumeLayout();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public TextRange GetRowCellRange(int row)
		{
			return new TextRange(row, 0, row, checked(GetColumnCount(GetColumns(Grid)) - 1));
		}

		/// <summary>
		/// Calls must be paired with ResumeLayout; nested pairs raise layout only once, when the
		/// outer one closes.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SuspendLayout()
		{
			layoutSuspendCount = checked(layoutSuspendCount + 1);
		}

		/// <summary>
		/// The count never goes below zero, and a call without a matching suspend still raises
		/// layout right away.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ResumeLayout()
		{
			if (layoutSuspendCount > 0)
			{
				layoutSuspendCount = checked(layoutSuspendCount - 1);
			}

			PerformDeferredLayout();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void PerformDeferredLayout()
		{
			if (layoutSuspendCount != 0)
			{
				return;
			}

			RaiseLayout(this);
		}

		/// <summary>
		/// Overridable hook; by default it tells the owner grid to reset its layout.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected virtual void OnLayout()
		{
			RefreshGridLayout(Grid);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void RefreshLayout()
		{
			PerformDeferredLayout();
		}

		/// <summary>
		/// Absolute offset of a row from row 0, ignoring scrolling and leading rows; negative rows
		/// throw.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public int SumRowHeightsBefore(int row)
		{
			if (row < 0)
			{
				throw new ArgumentException(StringTable.GetFormatName(210126));
			}

			int total = 0;
			for (int index = 0; index < row; index = checked(index + 1))
			{
				total = checked(total + GetRowHeight(this, index));
			}

			return total;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public int GetRowBottom(int row)
		{
			int top = SumRowHeightsBefore(row);
			return checked(top + GetRowHeight(this, row));
		}

		/// <summary>
		/// Sum of heights for rows from through to-1.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private int SumRowHeightsForward(int from, int to)
		{
			int total = 0;
			for (int index = from; index < to; index = checked(index + 1))
			{
				total = checked(total + GetRowHeight(this, index));
			}

			return total;
		}

		/// <summary>
		/// Negative sum of heights for rows to through from-1, used to place rows above the first
		/// scrolled row.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private int SumRowHeightsBackward(int from, int to)
		{
			int total = 0;
			for (int index = checked(from - 1); index >= to; index = checked(index - 1))
			{
				total = checked(total - GetRowHeight(this, index));
			}

			return total;
		}

		/// <summary>
		/// Leading rows are placed from zero. Other rows are placed relative to the first scrolled
		/// row, which sits right under them. Take 2 leading rows of 20, first scrolled row 5 and
		/// rows 3 and 4 of 20 each. Row 3 gets 40 - 40 = 0, which is where it would sit had it not
		/// scrolled away. When nothing is scrolled into view, Count is used as the anchor.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public int GetRowTop(int row)
		{
			if (row < 0)
			{
				throw new ArgumentNullException(StringTable.GetFormatName(210172));
			}

			// The leading-row count is capped at Count so the loop never reads past the last row.
			int frozenCount = Math.Min(GetVisibleRowCount(Grid), GetRowCount(this));
			int top = 0;
			for (int index = 0; index < frozenCount; index = checked(index + 1))
			{
				if (index == row)
				{
					return top;
				}

				top = checked(top + GetRowHeight(this, index));
			}

			int? firstScrolled = GetFirstRowBelowViewport();
			if (!firstScrolled.HasValue)
			{
				firstScrolled = GetRowCount(this);
			}

			if (firstScrolled.Value == row)
			{
				return top;
			}

			// Rows after the anchor add the heights between them; rows before it subtract, giving
			// tops above the leading rows.
			if (firstScrolled.Value < row)
			{
				top = checked(top + SumRowHeightsForward(firstScrolled.Value, row));
			}
			else if (firstScrolled.Value > row)
			{
				top = checked(top + SumRowHeightsBackward(firstScrolled.Value, row));
			}
			else
			{
				throw new IndexOutOfRangeException((string)FormatMessage(StringTable.GetFormatName(210212), row));
			}

			return top;
		}

		/// <summary>
		/// Bottom edge in the same scrolled coordinates as GetRowTop.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public int GetRowEnd(int row)
		{
			int top = GetRowTop(row);
			return checked(top + GetRowHeight(this, row));
		}

		/// <summary>
		/// Acts only on a hidden row, restoring it to the owner's ScrollStep value; visible rows
		/// keep their height.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ResetRowHeight(int row)
		{
			if (IsRowVisible(row))
			{
				return;
			}

			SetRowHeight(this, row, GetDefaultRowHeight(Grid));
		}

		/// <summary>
		/// A zero height is what IsRowVisible and the sizing methods treat as hidden.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void HideRow(int row)
		{
			SetRowHeight(this, row, 0);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool IsRowVisible(int row)
		{
			return GetRowHeight(this, row) > 0;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void InitializeDependencies()
		{
			Bootstrapper.Initialize();
		}

		/// <summary>
		/// The static helpers below cast their object arguments to the expected grid, column, list
		/// or model type; a wrong type throws InvalidCastException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetColumns(object owner)
		{
			return ((GridBase2)owner).Columns;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetColumnCount(object columns)
		{
			return ((ColumnLayoutBase)columns).Count;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static AutoSizeMode GetRowAutoSizeMode(object model, int row)
		{
			return ((GridRowModel)model).GetAutoSizeMode(row);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SortRows(object list)
		{
			((List<int>)list).Sort();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetListCount(object list)
		{
			return ((List<int>)list).Count;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetRowHeight(object model, int row, int height)
		{
			((GridRowModel)model).SetHeight(row, height);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetLeadingRowCount(object owner)
		{
			return ((GridBase2)owner).LeftPadding;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetGridCell(object owner, int row, int column)
		{
			return ((GridBase2)owner).GetCell(row, column);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static TextRange GetCellRangeAtPosition(object owner, GridPosition position)
		{
			return ((GridBase2)owner).PositionToCellRange(position);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static Size GetCellRangeSize(object owner, TextRange range)
		{
			return ((GridBase2)owner).GetRangeSize(range);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetRowCount(object model)
		{
			return ((GridRowModel)model).Count;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static Rectangle GetViewportBounds(object control)
		{
			return ((ScrollHostControl)control).GetScrollArea();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetRowHeight(object model, int row)
		{
			return ((GridRowModel)model).GetHeight(row);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void RaiseLayout(object model)
		{
			((GridRowModel)model).OnLayout();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void RefreshGridLayout(object owner)
		{
			((GridBase2)owner).ResetLayout();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetVisibleRowCount(object owner)
		{
			return ((GridBase2)owner).LeftColumn;
		}

		/// <summary>
		/// Formats with the current culture through string.Format.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object FormatMessage(object format, object argument)
		{
			return string.Format((string)format, argument);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetDefaultRowHeight(object owner)
		{
			return ((GridBase2)owner).ScrollStep;
		}
		/// <summary>
		/// Called from the constructor with the new instance; its body does nothing.
		/// </summary>
		internal static void InitializeInstance(object a) { }
	}
}

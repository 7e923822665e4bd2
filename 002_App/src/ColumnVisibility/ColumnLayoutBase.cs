/*
 * Computes and applies column widths and on-screen column positions for a grid, leaving storage of
 * widths, visibility and auto-size flags to a subclass through the abstract members. Auto-sizing
 * runs from RelayoutColumn or RelayoutAllColumns through ResizeColumnsAround, which may narrow the
 * rows to those in view, to AssignColumnWidth, which measures cells with ComputeColumnWidth and
 * stores the widest through SetWidth. Position helpers treat the first Grid.TopRow columns as
 * frozen at the left and place the rest from the horizontal scroll position. Batch operations wrap
 * their work in SuspendLayout and ResumeLayout so the grid is laid out once at the end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CellAddressing;
using CellEvents;
using GridControls;
using RangeModel;

namespace ColumnVisibility
{
	public abstract class ColumnLayoutBase
	{
		private GridBase2 grid;
		/// <summary>
		/// Nesting depth of SuspendLayout calls; layout runs only while it is zero, and
		/// ResumeLayout keeps it from going below zero.
		/// </summary>
		private int layoutSuspendCount = 0;

		public abstract int Count { get; }
		
		public abstract int GetWidth(int column);
		public abstract void SetWidth(int column, int width);
		public abstract LayoutTypes.AutoSizeMode GetAutoSizeMode(int column);
		public abstract void ShowColumn(int column);
		public abstract void HideColumn(int column);
		public abstract bool IsColumnVisible(int column);
		
		public ColumnLayoutBase(GridBase2 grid)
		{
			this.layoutSuspendCount = 0;
			this.grid = grid;
		}

		public GridBase2 Grid
		{
			get { return grid; }
		}
			
		public void RelayoutColumn(int column)
		{
			ResizeColumnsAround(column, true);
		}

		public void ResizeColumnsAround(int column, bool fitRowHeight)
		{
			int firstRow = 0;
			int lastRow = Grid.Rows.Count - 1;
			LayoutTypes.AutoSizeMode visibleRowsMode = LayoutTypes.AutoSizeMode.AutoSize | LayoutTypes.AutoSizeMode.VisibleRowsOnly;
			
			// Only the rows on screen are measured for this column.
			if ((GetAutoSizeMode(column) & visibleRowsMode) == visibleRowsMode)
			{
				// A column outside the view keeps its current width.
				if (!Grid.GetViewColumnIndices(true).Contains(column))
				{
					return;
				}

				List<int> rows = Grid.GetViewRowIndices(true);
				// Sorting lets the smallest and largest view rows bound the range, so any rows
				// between them are measured too; view rows {7, 3, 5} give rows 3 to 7.
				rows.Sort();

				if (rows.Count == 0)
				{
					return;
				}

				firstRow = rows[0];
				lastRow = rows[rows.Count - 1];
			}
			
			AssignColumnWidth(column, fitRowHeight, firstRow, lastRow);
		}

		public void AssignColumnWidth(int column, bool fitRowHeight, int firstRow, int lastRow)
		{
			// Columns lacking the AutoSize flag, or hidden ones, keep their width.
			if ((GetAutoSizeMode(column) & LayoutTypes.AutoSizeMode.AutoSize) != LayoutTypes.AutoSizeMode.AutoSize || !IsColumnVisible(column))
			{
				return;
			}

			SetWidth(column, ComputeColumnWidth(column, fitRowHeight, firstRow, lastRow));
		}

		public int ComputeColumnWidth(int column, bool fitRowHeight, int firstRow, int lastRow)
		{
			// TopPadding is the floor of the result, and the whole result when MinimumWidth is
			// set; with TopPadding 4 and cells 30 and 50 wide the result is 50, and with no cells
			// (an empty grid gives lastRow -1) it stays 4.
			int newWidth = Grid.TopPadding;

			if ((GetAutoSizeMode(column) & LayoutTypes.AutoSizeMode.MinimumWidth) == LayoutTypes.AutoSizeMode.MinimumWidth)
			{
				return newWidth;
			}

			for(int y = firstRow; y <= lastRow; y++)
			{
				global::Controls.Views.GridCell cell = (global::Controls.Views.GridCell)Grid.GetCell(y, column);

				if (cell == null)
				{
					continue;
				}

				GridPosition position = new GridPosition(y, column);
				Size size = Size.Empty;

				if (fitRowHeight)
				{
					// When fitting row height, the size passed to ComputeSize carries the height
					// of the cell's range; otherwise both dimensions are zero.
					size.Height = Grid.GetRangeSize(Grid.PositionToCellRange(position)).Height;
				}

				CellReference reference = new CellReference(Grid, position, cell);
				Size cellSize = reference.ComputeSize(size);

				if (cellSize.Width > newWidth)
				{
					newWidth = cellSize.Width;
				}
			}

			return newWidth;
		}

		public void RelayoutAllColumns(bool fitRowHeight)
		{
			// Layout requests made while sizing are held off, so the closing ResumeLayout lays out
			// once.
			SuspendLayout();

			for(int x = 0; x < Count; x++)
			{
				ResizeColumnsAround(x, fitRowHeight);
			}

			ResumeLayout();
		}

		public void ApplyWidthsToAllColumns(bool fitRowHeight, int firstRow, int lastRow)
		{
			SuspendLayout();

			for(int x = 0; x < Count; x++)
			{
				AssignColumnWidth(x, fitRowHeight, firstRow, lastRow);
			}

			ResumeLayout();
		}
		
		public virtual void StretchToFit()
		{
			SuspendLayout();

			Rectangle r = ((DrawingModel.ScrollHostControl)Grid).GetViewRectangle();

			if (Count > 0 && r.Width > 0)
			{
				// Stretch only when all columns fit on screen.
				List<int> columns = GetColumnsInRange(r.X, r.Width);

				if (columns.Count >= Count)
				{
					// Screen right edge of the last column, which is the width the columns already
					// use.
					int width = GetColumnRightEdge(Count - 1);

					if (r.Width > width)
					{
						// Count the visible fill columns.
						int fillColumns = 0;

						for(int x = 0; x < Count; x++)
						{
							if ((GetAutoSizeMode(x) & LayoutTypes.AutoSizeMode.FillWidth) == LayoutTypes.AutoSizeMode.FillWidth && IsColumnVisible(x))
							{
								fillColumns++;
							}
						}

						if (fillColumns > 0)
						{
							// Integer division drops the remainder: 91 spare pixels over 2 fill
							// columns give 45 each and leave 1 unused.
							int extra = (r.Width - width) / fillColumns;

							for(int x = 0; x < Count; x++)
							{
								if ((GetAutoSizeMode(x) & LayoutTypes.AutoSizeMode.FillWidth) == LayoutTypes.AutoSizeMode.FillWidth && IsColumnVisible(x))
								{
									SetWidth(x, GetWidth(x) + extra);
								}
							}
						}
					}
				}
			}

			ResumeLayout();
		}
		
		public List<int> GetColumnsInRange(int x, int width)
		{
			return CollectColumnsInRange(x, width, true, true);
		}
		
		public List<int> CollectColumnsInRange(int x, int width, bool anyGreaterOrEqual, bool fullyGreaterOrEqual)
		{
			// Edges are inclusive, so a column that only touches x or right still counts; with
			// anyGreaterOrEqual false the column must lie wholly inside the range.
			int right = x + width;
			List<int> r = new List<int>();

			// Process the frozen columns.
			for(int i = 0; i < Grid.TopRow && i < Count; i++)
			{
				int left = GetColumnStart(i);
				int columnRight = left + GetWidth(i);

				// Determine if the column is visible.
				if (right >= left && x <= columnRight && (anyGreaterOrEqual || columnRight <= right && left >= x))
				{
					if (fullyGreaterOrEqual) r.Add(i);
				}
				
				// Determine if the current column overlaps.
				if (columnRight > right) break;
			}

			// Process the regular columns.
			int? visibleColumn = GetFirstVisibleColumnIndex();
			
			// Scrolled columns start at the first visible index, so columns scrolled out to the
			// left are never collected.
			if (visibleColumn.HasValue)
			{
				for(int z = visibleColumn.Value; z < Count; z++)
				{
					// Determine screen coordinates.
					int left = GetColumnStart(z);
					int columnRight = left + GetWidth(z);

					// Determine if the column is visible.
					if (right >= left && x <= columnRight && (anyGreaterOrEqual || columnRight <= right && left >= x))
					{
						r.Add(z);
					}
					
					// Determine if the current column overlaps.
					if (columnRight > right) break;
				}
			}

			return r;
		}

		public int? FindColumnAtPosition(int x)
		{
			// A one-pixel range with inclusive edges: if column 0 spans 0 to 100 and column 1
			// spans 100 to 180, x = 100 matches both, and column 0 is returned because it comes
			// first.
			List<int> columns = GetColumnsInRange(x, 1);
			if (columns.Count == 0) return null;
			return columns[0];
		}

		public int? GetFirstVisibleColumnIndex()
		{
			// Scrolled columns are counted after the frozen ones: 2 frozen columns and scroll
			// position 3 give index 5; an index at or past Count means nothing is in view.
			int position = Grid.ScrollPosition.X + Grid.TopRow;
			if (position >= Count) return null;
			return position;
		}

		public int? GetLastVisibleColumnIndex()
		{
			int? first = GetFirstVisibleColumnIndex();
			if (first == null) return null;
			
			Rectangle v = Grid.GetScrollableViewport();
			int position = GetColumnStart(first.Value);
			int x;
			
			// If the widths run out before the viewport's right edge, the loop ends at Count and
			// the last column is returned.
			for(x = first.Value; x < Count; x++)
			{
				position += GetWidth(x);
				
				// The first column whose right edge reaches the viewport's right is returned, even
				// if only part of it is shown.
				if (position >= v.Right)
				{
					return x;
				}
			}
			
			// Okay, we have to take something. So accept the last one possible.
			return x - 1;
		}

		public TextRange GetCellRangeForColumn(int column)
		{
			// Covers every row of the column, from 0 to Grid.Rows.Count - 1.
			return new TextRange(0, column, Grid.Rows.Count - 1, column);
		}
		
		public void SuspendLayout()
		{
			layoutSuspendCount++;
		}

		public void ResumeLayout()
		{
			// An unbalanced ResumeLayout leaves the count at zero but still lays out.
			if (layoutSuspendCount > 0)
			{
				layoutSuspendCount--;
			}

			RequestLayout();
		}

		public void RequestLayout()
		{
			// Requests made while suspended are dropped rather than queued; the final ResumeLayout
			// lays out instead.
			if (layoutSuspendCount != 0)
			{
				return;
			}

			OnLayout();
		}

		protected virtual void OnLayout()
		{
			Grid.ResetLayout();
		}

		public void RefreshLayout()
		{
			RequestLayout();
		}
		
		public int GetColumnOffset(int column)
		{
			if (column < 0)
			{
				throw new ArgumentException(Localization3.StringTable.GetFormatName(205444));
			}

			// Frozen columns and scrolling are ignored here: this is the distance from the start
			// of column 0, so widths 50 and 40 give column 2 an offset of 90.
			int columnPosition = 0;
			
			for(int x = 0; x < column; x++)
			{
				columnPosition += GetWidth(x);
			}

			return columnPosition;
		}
		
		/// <summary>
		/// Unscrolled end of the column, unlike GetColumnRightEdge, which uses screen positions.
		/// </summary>
		public int GetColumnEnd(int column)
		{
			int position = GetColumnOffset(column);
			return position + GetWidth(column);
		}

		public int GetColumnStart(int column)
		{
			// Capping at Count keeps a TopRow larger than the column count within range.
			int frozenCount = Math.Min(Grid.TopRow, Count);
			int position = 0;

			// Frozen columns are always on screen.
			for(int x = 0; x < frozenCount; x++)
			{
				if (x == column)
				{
					return position;
				}

				position += GetWidth(x);
			}

			int? visibleColumn = GetFirstVisibleColumnIndex();
			int first = visibleColumn.HasValue ? visibleColumn.Value : Count;

			if (first == column)
			{
				return position;
			}

			if (first < column)
			{
				// The column lies right of the first scrolled column.
				for(int x = first; x < Count; x++)
				{
					if (x == column)
					{
						return position;
					}

					position += GetWidth(x);
				}
			}
			else
			{
				// The column is scrolled out to the left.
				for(int x = first - 1; x >= 0; x--)
				{
					position -= GetWidth(x);

					if (x == column)
					{
						return position;
					}
				}
			}

			// Reached when no loop meets the column, as for a negative index.
			throw new IndexOutOfRangeException();
		}
		
		public int GetColumnRightEdge(int column)
		{
			int position = GetColumnStart(column);
			return position + GetWidth(column);
		}
	
		// The grid asks for the first and last scrollable columns in view under these names.
		public int? GetFirstSelectedColumn() => GetFirstVisibleColumnIndex();

		public int? GetLastSelectedColumn() => GetLastVisibleColumnIndex();
	}
}

/*
 * Keeps the merged ranges in Ranges in step with rows and columns that are inserted into or
 * removed from the grid. The Shift methods move ranges lying past a boundary by a count. The
 * Remove methods drop ranges whose start falls inside a band. The Grow and Shrink methods change
 * the spans of the grid items at range starts, and Shrink also drops ranges that collapse to a
 * single cell. Each method first copies Ranges into an array and loops over that copy.
 */
using System.Collections.Generic;
using RangeModel;
using GridItems;

namespace GridLayout
{
   public partial class GridLayoutEngine
    {
        /// <summary>
        /// 左へ空間を圧縮する
        /// </summary>
        public void ShiftColumnsLeft(int num, int garbColumn)
        {
            // The loop walks an array snapshot, so Ranges.Update can replace entries without
            // changing the sequence being iterated.
            TextRange[] tC = Ranges.ToArray();

			for (int i = 0; i < tC.Length; i++)
			{
				// The test is strictly greater than and looks only at the start column, so a range
				// starting at or before num keeps its end even if that end lies past num. Example:
				// num 2 and garbColumn 1 move columns 3..5 to 2..4.
				if (tC[i].Start.Column > num)
				{
					Ranges.Update(tC[i], new TextRange(tC[i].Start.GetRow(), 
												tC[i].Start.Column - garbColumn, 
												tC[i].End.GetRow(),
												tC[i].End.Column - garbColumn));
				}
			}
		}

        /// <summary>
        /// 右へ空間を押し広げる
        /// </summary>
        public void ShiftColumnsRight(int num, int size)
        {
            TextRange[] tC = Ranges.ToArray();

            for (int i = 0; i < tC.Length; i++)
			{
                // Unlike ShiftColumnsLeft this uses >=, so a range starting exactly at num is
                // pushed as well. Example: num 2 and size 3 turn columns 2..4 into 5..7, and the
                // rows are copied unchanged.
                if (tC[i].Start.Column >= num)
                {
                    Ranges.Update(tC[i], new TextRange(tC[i].Start.GetRow(), 
                                                tC[i].Start.Column + size, 
                                                tC[i].End.GetRow(),
                                                tC[i].End.Column + size));
                }
            }
        }

        /// <summary>
        /// 上へ空間を圧縮する
        /// </summary>
        public void ShiftRowsUp(int num, int garbRow)    //圧縮を行う行、圧縮をする数
        {
            TextRange[] tC = Ranges.ToArray();

			for (int i = 0; i < tC.Length; i++)
			{
				// Row counterpart of ShiftColumnsLeft: only ranges starting after row num move up
				// by garbRow, and their columns are copied unchanged.
				if (tC[i].Start.GetRow() > num)
				{
					Ranges.Update(tC[i], new TextRange(tC[i].Start.GetRow() - garbRow, 
												tC[i].Start.Column, 
												tC[i].End.GetRow() - garbRow,
												tC[i].End.Column));
				}
			}
		}

        /// <summary>
        /// 下へ空間を押し広げる
        /// </summary>
        public void ShiftRowsDown(int num, int size)
		{
            TextRange[] tC = Ranges.ToArray();

            for (int i = 0; i < tC.Length; i++)
			{
                if (tC[i].Start.GetRow() >= num)
                {
                    Ranges.Update(tC[i], new TextRange(tC[i].Start.GetRow() + size, 
                                                tC[i].Start.Column, 
                                                tC[i].End.GetRow() + size,
                                                tC[i].End.Column));
                }
            }
		}

        /// <summary>
        /// 行を捨てる
        /// </summary>
        public void RemoveRowRange(int startRow, int garbRow)
		{
            TextRange[] tC = Ranges.ToArray();

            for (int i = 0; i < tC.Length; i++)
			{
                int row = tC[i].Start.GetRow();
                // Only the start row is tested against the half-open band. Example: startRow 4 and
                // garbRow 2 remove ranges starting on row 4 or 5, but a range starting on row 3
                // and reaching into the band is kept.
                if (row >= startRow && row < startRow + garbRow)
                {
                    Ranges.Remove(tC[i]);
                }
            }
		}

        /// <summary>
        /// 列を捨てる
        /// </summary>
        public void RemoveColumnRange(int startColumn, int garbSize)
		{
            TextRange[] tC = Ranges.ToArray();

            for (int i = 0; i < tC.Length; i++)
			{
                int column = tC[i].Start.Column;
                if (column >= startColumn && column < startColumn + garbSize)
                {
                    Ranges.Remove(tC[i]);
                }
            }
		}

        /// <summary>
        /// 列の結合幅を広げる
        /// </summary>
        public void GrowColumnSpans(int startColumn, int size)
		{
            TextRange[] tC = Ranges.ToArray();
            // Inclusive end of the band. Example: startColumn 3 and size 2 give 4, so the band is
            // columns 3..4.
            int lastColumn = startColumn + size - 1;

            for (int i = 0; i < tC.Length; i++)
			{
                bool startInside = tC[i].Start.Column >= startColumn && tC[i].Start.Column <= lastColumn;
                bool endInside = tC[i].End.Column >= startColumn && tC[i].End.Column <= lastColumn;
                // A range gains size columns if either of its ends lies in the band; a range that
                // starts before the band and ends after it passes neither test. Only the item's
                // ColumnSpan changes, and the stored TextRange is left as it is.
                if (startInside || endInside)
                {
                    GridItem item = (GridItem)GetItemAt(grid, tC[i].Start);
                    item.ColumnSpan = item.ColumnSpan + size;
                }
            }
		}

        /// <summary>
        /// 行の結合幅を広げる
        /// </summary>
        public void GrowRowSpans(int startRow, int size)
		{
            TextRange[] tC = Ranges.ToArray();
            int lastRow = startRow + size - 1;

            for (int i = 0; i < tC.Length; i++)
			{
                bool startInside = tC[i].Start.GetRow() >= startRow && tC[i].Start.GetRow() <= lastRow;
                bool endInside = tC[i].End.GetRow() >= startRow && tC[i].End.GetRow() <= lastRow;
                if (startInside || endInside)
                {
                    GridItem item = (GridItem)GetItemAt(grid, tC[i].Start);
                    item.RowSpan = item.RowSpan + size;
                }
            }
		}

        /// <summary>
        /// 行の結合幅を縮める
        /// </summary>
        public void ShrinkRowSpans(int startRow, int garbRow)
		{
            // The band of rows being removed is startRow..startRow+garbRow-1, so the intersection
            // test below selects ranges by their rows.
            TextRange area = new TextRange(startRow, 0, startRow + garbRow - 1, 1000);
            TextRange[] tC = Ranges.ToArray();

            for (int i = 0; i < tC.Length; i++)
			{
                if (tC[i].IntersectWith(area).IsEmpty())
                {
                    continue;
                }

                GridItem item = (GridItem)GetItemAt(grid, tC[i].Start);
                // Example: RowSpan 3 with garbRow 1 gives 2, and the item keeps that span. RowSpan
                // 2 with garbRow 1 gives 1, so unless ColumnSpan is greater than 1 the item is
                // reset to 1 and its range is removed.
                int span = item.RowSpan - garbRow;
                if (span > 1 || item.ColumnSpan > 1)
                {
                    item.RowSpan = span;
                }
                else
                {
                    item.RowSpan = 1;
                    Ranges.Remove(tC[i]);
                }
            }
		}

        /// <summary>
        /// 列の結合幅を縮める
        /// </summary>
        public void ShrinkColumnSpans(int startColumn, int garbColumn)
		{
            TextRange area = new TextRange(0, startColumn, 1000, startColumn + garbColumn - 1);
            TextRange[] tC = Ranges.ToArray();

            for (int i = 0; i < tC.Length; i++)
			{
                if (tC[i].IntersectWith(area).IsEmpty())
                {
                    continue;
                }

                GridItem item = (GridItem)GetItemAt(grid, tC[i].Start);
                int span = item.ColumnSpan - garbColumn;
                // Mirrors ShrinkRowSpans: an item that is still more than one cell wide or tall
                // keeps its range with the reduced ColumnSpan; otherwise it becomes a single cell
                // and leaves Ranges.
                if (span > 1 || item.RowSpan > 1)
                {
                    item.ColumnSpan = span;
                }
                else
                {
                    item.ColumnSpan = 1;
                    Ranges.Remove(tC[i]);
                }
            }
		}
	} //class GridLayoutEngine
} //namespace GridLayout

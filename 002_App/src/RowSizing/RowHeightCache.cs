/*
 * Keeps per-row heights for a grid whose rows come from its DataSource, storing each height under
 * the row object's hash code rather than under its position. Grid indexes become data-source
 * positions by subtracting the grid's LeftColumn offset, and GetRow, GetHeight and SetHeight all
 * go through that mapping. Item 0 is handled apart, with its height held in lastHeight instead of
 * the dictionary. Items with no data row, or rows with no stored height, fall back to the base
 * class. Setters call PerformDeferredLayout only when a stored value changes, while ClearCache and
 * Remove drop entries without requesting layout.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace RowSizing
{
	public class RowHeightCache : HeightNodes.HeightNodeBase
    {
        /// <summary>
        /// One mode shared by every item: GetAutoSizeMode ignores its argument and returns this
        /// value, and only SetCachedMode changes it.
        /// </summary>
        private LayoutTypes.AutoSizeMode autoSizeMode;

		/// <summary>
		/// Height of item 0, kept outside itemSizes and first taken from the grid's ScrollStep.
		/// </summary>
		private int lastHeight;
        /// <summary>
        /// Keys are row hash codes, not positions, so a height stays with its row object when the
        /// row moves in the data source; rows with equal hash codes share one entry.
        /// </summary>
        private Dictionary<int,int> itemSizes = new Dictionary<int,int>();

        /// <summary>
        /// Row 0 (the header row) starts at the grid's row height like the others.
        /// </summary>
        public RowHeightCache(GridControls.GridBase2 grid) : base(grid)
        {
            lastHeight = grid.ScrollStep;
        }

        public GridViews.GridView Grid
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
            get { return (GridViews.GridView)base.Grid; }
		}

		public override int Count
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Data rows plus the LeftColumn offset, plus one extra slot when the source allows
                // new rows. For example, 10 rows, offset 1 and AllowNew true give 12. With no
                // DataSource only the offset counts, and checked makes an overflow throw.
                int count;
                bool hasNoRows = GetRows(Grid) == null;
                if (hasNoRows)
                {
                    count = GetRowOffset(Grid);
                }
                else
                {
                    if (!AllowsNewRows(GetRows(Grid)))
                    {
                        count = checked(CountRows(GetRows(Grid))
                                + GetRowOffset(Grid));
                    }
                    else
                    {
                        count = checked(CountRows(GetRows(Grid))
                                + GetRowOffset(Grid) + 1);
                    }
                }
                return count;
            }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
        public int RelativeIndex(int gridIndex)
        {
            // For example, with LeftColumn 1, grid index 3 maps to data row 2 and grid index 0
            // maps to -1.
            int valueIndex = checked(gridIndex - GetRowOffset(Grid));
            return valueIndex;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AbsoluteIndex(int valueIndex)
        {
            // Inverse of RelativeIndex, so AbsoluteIndex(RelativeIndex(i)) returns i.
            return checked(valueIndex + GetRowOffset(Grid));
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public object GetRow(int i)
        {
            int valueIndex;
            object element;
            valueIndex = RelativeIndex(i);
            // Offset slots before the first row and the new-row slot past the last fall outside
            // the range and give null instead of throwing.
            if (GetRows(Grid) == null || valueIndex < 0 || valueIndex >= CountRows(GetRows(Grid)))
            {
                element = null;
            }
            else
            {
                element = GetRowAt(GetRows(Grid), valueIndex);
            }
            return element;
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public int FindRowIndex(object aRow)
        {
            int idx;
            // With no DataSource the result is -1; otherwise it is the source's IndexOf, a
            // data-source position that AbsoluteIndex turns into a grid index.
            bool isBindingSource = Grid.DataSource == null;
            if (isBindingSource)
            {
                idx = -1;
            }
            else
            {
                idx = IndexOfRow(GetRows(Grid), aRow);
            }
            return idx;
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public LayoutTypes.AutoSizeMode GetCachedMode()
        {
            return autoSizeMode;
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public void SetCachedMode(LayoutTypes.AutoSizeMode value)
        {
            autoSizeMode = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override LayoutTypes.AutoSizeMode GetAutoSizeMode(int item)
        {
            return autoSizeMode;
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public int GetLastHeight()
        {
            return lastHeight;
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public void SetLastHeight(int value)
        {
            // Layout is requested only when the value changes, so setting the same height again
            // does nothing.
            if (lastHeight != value)
            {
                lastHeight = value;
                PerformDeferredLayout();
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearCache()
        {
            // Empties every stored row height; lastHeight and the mode are kept, and no layout is
            // requested.
            ClearHeights(itemSizes);
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
        public void Remove(object item)
        {
            // Null items and items with no entry are ignored.
            if (item == null || !itemSizes.ContainsKey(item.GetHashCode()))
            {
                return;
            }
            itemSizes.Remove(item.GetHashCode());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHeight(int item)
        {
            int height;
            bool hasRow;

            // Item 0 reads lastHeight; any other item looks up its row's hash code and uses the
            // base class height when there is no row or no entry.
            hasRow = !(item == 0);
            if (hasRow)
            {
                object currentItem = GetRow(item);

                bool notCached;
                if (currentItem != null)
                {
                    notCached = !itemSizes.ContainsKey(currentItem.GetHashCode());
                }
                else
                {
                    notCached = true;
                }
                if (notCached)
                {
                    height = base.GetHeight(item);
                }
                else
                {
                    height = itemSizes[currentItem.GetHashCode()];
                }
            }
            else
            {
                height = GetLastHeight();
            }

            return height;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetHeight(int item, int value)
        {
            int key;
            bool hasRow;

            if (item != 0)
            {
                hasRow = GetRow(item) != null;
                if (!hasRow)
                {
                    base.SetHeight(item, value);
                    return;
                }

                // An equal stored value returns early, so only a new or changed height triggers
                // layout.
                key = GetRow(item).GetHashCode();
                if (itemSizes.ContainsKey(key))
                {
                    if (itemSizes[key] == value)
                    {
                        return;
                    }
                }
                itemSizes[key] = value;
                PerformDeferredLayout();
                return;
            }
            // Item 0 goes to SetLastHeight, which does its own change check and relayout.
            SetLastHeight(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRows(object grid)
        {
            // Returns the grid's DataSource as the row collection; the helpers below cast that
            // object to DataViews.GridView, so a source of another type throws at the cast.
            return ((GridViews.GridView)grid).DataSource;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AllowsNewRows(object rows)
        {
            return ((DataViews.GridView)rows).AllowNew;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int CountRows(object rows)
        {
            return ((DataViews.GridView)rows).Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetRowOffset(object grid)
        {
            // This LeftColumn value is the offset used by Count, RelativeIndex and AbsoluteIndex.
            return ((GridControls.GridBase2)grid).LeftColumn;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRowAt(object rows, int index)
        {
            return ((DataViews.GridView)rows)[index];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int IndexOfRow(object rows, object row)
        {
            return ((DataViews.GridView)rows).IndexOf(row);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearHeights(object heights)
        {
            ((Dictionary<int, int>)heights).Clear();
        }
	}
}

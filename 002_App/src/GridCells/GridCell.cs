/*
 * Models rows whose item count adds the first-dimension length of the grid's array data to the
 * grid's LeftColumn value, and applies one auto-size mode to every column. The mode can be read
 * and replaced through the ReadAutoSizeMode and WriteAutoSizeMode pair.
 */
using System;

namespace GridCells
{
    public class GridCell : HeightNodes.HeightNodeBase
    {
        /// <summary>
        /// Shared by all columns, because GetAutoSizeMode ignores its column argument and returns
        /// this field.
        /// </summary>
        private LayoutTypes.AutoSizeMode autoSizeMode = LayoutTypes.AutoSizeMode.count;

        public GridCell(global::GridSheets.ArrayGrid grid) : base(grid)
        {
        }

        public global::GridSheets.ArrayGrid Grid
        {
            get { return (global::GridSheets.ArrayGrid) base.Grid; }
        }

        public override int Count
        {
            get
            {
                object data = ReadGridValue(Grid);
                // With no array data, the count is LeftColumn alone.
                if (data == null)
                {
                    return ReadItemCount(Grid);
                }
                // For example, a 5-by-3 array with LeftColumn 2 gives 5 + 2 = 7; checked makes an
                // int overflow throw OverflowException instead of wrapping.
                return checked(GetDimensionLength(data, 0) + ReadItemCount(Grid));
            }
        }

        public LayoutTypes.AutoSizeMode ReadAutoSizeMode()
        {
            return autoSizeMode;
        }

        public void WriteAutoSizeMode(LayoutTypes.AutoSizeMode value)
        {
            autoSizeMode = value;
        }

        public override LayoutTypes.AutoSizeMode GetAutoSizeMode(int column)
        {
            return autoSizeMode;
        }

        /// <summary>
        /// These helpers take object and cast it, so an argument of another type throws
        /// InvalidCastException.
        /// </summary>
        internal static object ReadGridValue(object grid)
        {
            return ((global::GridSheets.ArrayGrid) grid).Data;
        }

        internal static int ReadItemCount(object grid)
        {
            return ((GridControls.GridBase2) grid).LeftColumn;
        }

        internal static int GetDimensionLength(object array, int dimension)
        {
            return ((Array) array).GetLength(dimension);
        }
    }
}

using GridSheets;
using GridColumns;

namespace GridHosts
{
    public class GridHost : ColumnCollection
    {
        public GridHost(ArrayGrid grid) : base(grid)
        {
        }

        /// <summary>
        /// Narrows the base grid to ArrayGrid; the cast throws for any other grid type.
        /// </summary>
        public ArrayGrid Grid
        {
            get { return (ArrayGrid) base.Grid; }
        }

        /// <summary>
        /// Adds or removes columns at the end until there are the given number.
        /// </summary>
        public void Resize(int count)
        {
            while (Count > count)
            {
                RemoveAt(Count - 1);
            }
            while (Count < count)
            {
                AddColumn(new Grid.Selection.GridCursor(Grid));
            }
        }
    }
}

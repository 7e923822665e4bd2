using hT3aOkaBb9qSZIjdsdX;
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
    }
}

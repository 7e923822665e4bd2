using CellAddressing;
using GridSheets;

namespace GridLayout
{
    public partial class GridLayoutEngine
    {
        /// <summary>
        /// Only a GridSheet works here, or the cast throws; an out-of-range column gives null.
        /// </summary>
        internal static object GetItemAt(object grid, GridPosition position) => ((GridSheet)grid).GetItem(position.GetRow(), position.Column);
    }
}

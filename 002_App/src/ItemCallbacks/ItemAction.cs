/*
 * Callback that acts on one CellData item.
 */
namespace ItemCallbacks
{
    using Cells;

    public delegate void ItemAction(CellData olvItem);
}

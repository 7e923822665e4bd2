namespace Grid.Typed
{
    /// <summary>
    /// The data grid's columns: each is a GridPropertyDescriptor, bound to one property of the
    /// items, and the column's position picks the property a cell shows.
    /// </summary>
    public class TypedGrid : global::GridColumns.ColumnCollection
    {
        public TypedGrid(GridViews.GridView grid) : base(grid)
        {
        }

        public new DataGridBinding.GridPropertyDescriptor this[int index] => (DataGridBinding.GridPropertyDescriptor)base[index];

        /// <summary>
        /// Forgets every column's looked-up property, for a new data source.
        /// </summary>
        public void ResetCachedDescriptors()
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].ResetCachedDescriptor();
            }
        }
    }
}

namespace ColumnCollections
{
	public abstract partial class GridRowModel
	{
		// The grid asks for the first and last scrollable rows in view under these names.
		public int? GetFirstSelectedRow() => GetFirstRowBelowViewport();

		public int? GetLastSelectedRow() => GetLastVisibleRow();
	}
}

namespace Grid.Filtering
{
	public partial class RowFilterHost
	{
		// The colour scheme contract names the row test and the cell lookup differently.
		bool global::Filters.Values.ColorScheme.TryApply(DataGridBinding.GridPropertyDescriptor descriptor, int index, object value) => MatchesFilter(descriptor, index, value);

		global::Controls.Views.GridCell global::Filters.Values.ColorScheme.Transform(global::Controls.Views.GridCell cell) => ResolveOwner(cell);
	}
}

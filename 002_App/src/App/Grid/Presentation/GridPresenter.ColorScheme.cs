namespace App.Grid.Presentation
{
    public partial class GridPresenter
    {
        // The colour scheme contract names the row test and the cell copy differently.
        bool global::Filters.Values.ColorScheme.TryApply(DataGridBinding.GridPropertyDescriptor descriptor, int index, object value) => FilterCell(descriptor, index, value);

        global::Controls.Views.GridCell global::Filters.Values.ColorScheme.Transform(global::Controls.Views.GridCell cell) => CreateViewCopy(cell);
    }
}

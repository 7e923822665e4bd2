namespace Filters.Values
{
    public interface ColorScheme
    {
        /// <summary>
        /// Returns false when the value was not applied for that descriptor and index.
        /// </summary>
        bool TryApply(global::DataGridBinding.GridPropertyDescriptor descriptor, int index, object value);
        global::Controls.Views.GridCell Transform(global::Controls.Views.GridCell cell);
    }
}

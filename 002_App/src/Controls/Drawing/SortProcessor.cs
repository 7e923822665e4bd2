using CellEvents;
using SortingTypes;
namespace Controls.Drawing
{
	public interface SortProcessor : IEventArgs
	{
		/// <summary>
		/// GetItems reads per cell, and SetSortOrder takes the sort direction explicitly.
		/// </summary>
		App.Sorting2.SortSpec GetItems(CellReference cell);
		void SetSortOrder(CellReference cell, SortDirection direction);
	}
}

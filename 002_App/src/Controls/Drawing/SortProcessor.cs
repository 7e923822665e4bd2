using CellEvents;
using SortingTypes;
namespace Controls.Drawing
{
	public interface SortProcessor : IEventArgs
	{
		/// <summary>
		/// GetRenderInfo reads per cell, and ApplyStyle takes the sort direction explicitly.
		/// </summary>
		App.Sorting2.SortSpec GetRenderInfo(CellReference cell);
		void ApplyStyle(CellReference cell, SortDirection direction);
	}
}

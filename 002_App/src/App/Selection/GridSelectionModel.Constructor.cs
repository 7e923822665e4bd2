using RangeModel;

namespace App.Selection;

public partial class GridSelectionModel
{
	public GridSelectionModel()
	{
		selectedRows = new global::Ranges.RangeSet();
	}

	/// <summary>
	/// Widens the range to the merged cells it touches.
	/// </summary>
	private TextRange ToCellRange(TextRange range)
	{
		return Grid.RangeToCellRange(range);
	}
}

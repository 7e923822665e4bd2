using CellAddressing;

namespace RangeModel
{
	public partial struct TextRange
	{
		/// <summary>
		/// A one-cell range at the position.
		/// </summary>
		public TextRange(GridPosition position) : this(position, position, true)
		{
		}

		/// <summary>
		/// The range between two corners, in any order.
		/// </summary>
		public TextRange(GridPosition start, GridPosition end) : this(start, end, true)
		{
		}
	}
}

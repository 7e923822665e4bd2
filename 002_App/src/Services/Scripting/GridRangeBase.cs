/*
 * Resolves a TextRange from a GridBase2 grid.
 */
using GridControls;
using RangeModel;
namespace Services.Scripting
{
	public interface GridRangeBase
	{
		TextRange ResolveRange(GridBase2 grid);
	}
}

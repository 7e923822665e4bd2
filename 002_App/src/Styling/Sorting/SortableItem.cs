/*
 * A drawable cell value that also carries a settable sort direction.
 */
using Drawing.Elements;
using System;
namespace Styling.Sorting
{
	public interface SortableItem : Drawing.Anchoring.CellValue, System.ICloneable
	{
		SortingTypes.SortDirection SortStyle
		{
			get;
			set;
		}
	}
}

using System.Collections.Generic;
using Filters.Values;
using GridCell = global::Controls.Views.GridCell;

namespace DataGridBinding
{
	public partial class GridPropertyDescriptor
	{
		/// <summary>
		/// A column of the data grid showing the items' property with the name: defaultCell is the
		/// column's header cell, fallbackCell the cell its items are shown with when no rule in
		/// Rows matches (give it a ColumnPropertyBinder page to show the property's values).
		/// </summary>
		public GridPropertyDescriptor(GridViews.GridView grid, GridCell defaultCell, GridCell fallbackCell, string propertyName) : base(grid)
		{
			this.defaultCell = defaultCell;
			this.fallbackCell = fallbackCell;
			this.propertyName = propertyName;
			rows = new List<ColorScheme>();
			cellCache = new Dictionary<ColorScheme, GridCell>();
		}
	}
}

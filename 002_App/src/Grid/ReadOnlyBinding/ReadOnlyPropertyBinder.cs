/*
 * Supplies a cell value that cannot be edited. GetValue returns a localized string only for the
 * last row, and only when the data source is set and allows new items. In every other case it
 * returns null, and SetValue always throws with a localized message.
 */
using System;
using CellEvents;
using ColumnCollections;
using Reflection.Accessors;
using Localization3;

namespace Grid.ReadOnlyBinding
{
	public partial class ReadOnlyPropertyBinder : PropertyAccessor, IEventArgs
	{
		public ReadOnlyPropertyBinder()
		{
			InitializeInstance(this);
		}

		public object GetValue(CellReference a)
		{
			GridViews.GridView gridView = (GridViews.GridView)(object)a.Grid;
			if (GetPropertyValue(gridView) != null && GetAllowNew(GetPropertyValue(gridView)))
			{
				// The last row is the row model's Count minus one. With an empty row model the row
				// is compared against -1.
				if (a.Position.GetRow() == GetItemCount(GetRowSource(gridView)) - 1)
				{
					return StringTable.GetFormatName(213910);
				}
			}
			return null;
		}

		public void SetValue(CellReference a, object b)
		{
			throw new ApplicationException(StringTable.GetFormatName(213916));
		}

		internal static object GetPropertyValue(object grid)
		{
			return ((GridViews.GridView)grid).DataSource;
		}

		internal static bool GetAllowNew(object view)
		{
			return ((DataViews.GridView)view).AllowNew;
		}

		internal static object GetRowSource(object grid)
		{
			return ((GridViews.GridView)grid).Rows;
		}

		internal static int GetItemCount(object rows)
		{
			return ((GridRowModel)rows).Count;
		}
		internal static void InitializeInstance(object a) { }
	}
}

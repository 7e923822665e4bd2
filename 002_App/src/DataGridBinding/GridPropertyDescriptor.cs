/*
 * Finds a named property in the grid's data view and picks the cell used to show each row. The
 * descriptor is looked up by name on demand and kept until the name changes. GetCell tests Rows in
 * order and returns a cell built from FallbackCell for the first match, or FallbackCell itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using App.Stubs.Mappers;
using App.Stubs.Readers;
using Grid.Selection;
using Filters.Values;
using OwnerGridView = GridViews.GridView;
using ItemView = DataViews.GridView;
using GridCell = global::Controls.Views.GridCell;

namespace DataGridBinding
{
	public partial class GridPropertyDescriptor : GridCursor
	{
		private string propertyName;
		private PropertyDescriptor descriptor;
		private GridCell defaultCell;
		private GridCell fallbackCell;
		private List<ColorScheme> rows;
		private Dictionary<ColorScheme, GridCell> cellCache;

		public static GridPropertyDescriptor Create(object grid)
		{
			// Starts with no property name, so a name must be set before Descriptor can find a
			// property.
			return new GridPropertyDescriptor((OwnerGridView)grid, new MapperStub(), new ReaderStub(), (string)null);
		}

		public new OwnerGridView Grid
		{
			get
			{
				return (OwnerGridView)(object)base.Grid;
			}
		}

		public string PropertyName
		{
			get
			{
				return propertyName;
			}
			set
			{
				propertyName = value;
				// Dropping the cached descriptor makes the next Descriptor read look up the new
				// name.
				descriptor = null;
			}
		}

		public void ResetCachedDescriptor()
		{
			descriptor = null;
		}

		public PropertyDescriptor Descriptor
		{
			get
			{
				if (descriptor == null)
				{
					object view = Grid.DataView;
					// With no data view, null is returned and the lookup runs again on the next
					// read.
					if (view != null)
					{
						descriptor = (PropertyDescriptor)(object)((ItemView)view).GetItemProperty(PropertyName, StringComparison.InvariantCultureIgnoreCase);
					}
				}
				return descriptor;
			}
		}

		public GridCell DefaultCell
		{
			get
			{
				return defaultCell;
			}
			set
			{
				defaultCell = value;
			}
		}

		public GridCell FallbackCell
		{
			get
			{
				return fallbackCell;
			}
			set
			{
				fallbackCell = value;
			}
		}

		public List<ColorScheme> Rows
		{
			get
			{
				return rows;
			}
		}

		public virtual GridCell GetCell(int itemIndex)
		{
			object datum = Grid.Items.GetRow(itemIndex);
			// Order matters, because the first node whose TryApply accepts the row wins.
			foreach (ColorScheme node in Rows)
			{
				if (!node.TryApply(this, itemIndex, datum))
				{
					continue;
				}
				GridCell cell;
				// The cache is keyed only by node, so each node's transformed cell is built once
				// and reused for every later matching row.
				if (!cellCache.TryGetValue(node, out cell))
				{
					cell = (GridCell)node.Transform(FallbackCell);
					cellCache.Add(node, cell);
				}
				return cell;
			}
			return FallbackCell;
		}
	}
}

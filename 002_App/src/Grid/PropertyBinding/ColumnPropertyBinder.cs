/*
 * Reads and writes a grid cell's value through the column's PropertyDescriptor and the grid's data
 * source view. GetValue maps the cell's column index to a descriptor and turns the grid row into a
 * relative index through the row height cache. It reads the item only when that index is below the
 * view's count. SetValue first reads the current value and wraps the old and new values in
 * ValueEventArgs. It passes these to the selection model before writing, writes the value taken
 * from the args, and then raises value changed.
 */
using System;
using System.ComponentModel;
using CellEvents;
using DataGridBinding;
using Grid.Typed;
using GridControls;
using Interaction;
using Reflection.Accessors;
using RowSizing;
using ValueEvents2;

namespace Grid.PropertyBinding
{
	public partial class ColumnPropertyBinder : PropertyAccessor, IEventArgs
	{
		public ColumnPropertyBinder()
		{
			InitializeInstance(this);
		}

		public object GetValue(CellReference a)
		{
			GridViews.GridView gridView = (GridViews.GridView)(object)a.Grid;
			PropertyDescriptor propertyDescriptor = (PropertyDescriptor)GetDescriptor(GetColumnAt(GetColumns(gridView), a.Position.Column));
			// The bounds check uses the relative index, so a row past the data yields null instead
			// of a read. For example, relative index 5 when Count is 5 fails 5 < 5.
			int row = FindRowIndex(GetDataSource(gridView), a.Position.GetRow());
			if (row < GetCount(GetPropertyValue(gridView)))
			{
				return ReadItemValue(GetPropertyValue(gridView), row, propertyDescriptor);
			}
			return null;
		}

		public void SetValue(CellReference a, object b)
		{
			GridViews.GridView gridView = (GridViews.GridView)(object)a.Grid;
			PropertyDescriptor propertyDescriptor = (PropertyDescriptor)GetDescriptor(GetColumnAt(GetColumns(gridView), a.Position.Column));
			// The current value is read before anything is written so the event args carry both
			// the old value and the requested one.
			object value = GetValue(a);
			ValueEventArgs e = new ValueEventArgs(value, b);
			if (a.Grid != null)
			{
				InvokeValueChanging(GetOwnerView(a.Grid), a, e);
			}
			// The stored value is taken from the args after the changing handler has seen them,
			// not passed straight from b.
			WriteEditValue(GetPropertyValue(gridView), propertyDescriptor, GetArgsValue(e));
			if (a.Grid == null)
			{
				return;
			}
			// The changed notification comes only after the write, so listeners see the updated
			// data.
			RaiseValueChanged(GetOwnerView(a.Grid), a, EventArgs.Empty);
		}

		internal static object GetColumns(object grid)
		{
			return ((GridViews.GridView)grid).Columns;
		}

		internal static object GetColumnAt(object columns, int index)
		{
			return ((TypedGrid)columns)[index];
		}

		internal static object GetDescriptor(object column)
		{
			return ((GridPropertyDescriptor)column).Descriptor;
		}

		internal static object GetDataSource(object grid)
		{
			return ((GridViews.GridView)grid).Rows;
		}

		internal static int FindRowIndex(object cache, int row)
		{
			return ((RowHeightCache)cache).RelativeIndex(row);
		}

		internal static object GetPropertyValue(object grid)
		{
			return ((GridViews.GridView)grid).DataSource;
		}

		internal static int GetCount(object view)
		{
			return ((DataViews.GridView)view).Count;
		}

		internal static object ReadItemValue(object view, int pRow, object descriptor)
		{
			return ((DataViews.GridView)view).GetItemValue(pRow, (PropertyDescriptor)descriptor);
		}

		internal static object GetOwnerView(object grid)
		{
			return ((GridBase2)grid).GetSelectionModel();
		}

		internal static void InvokeValueChanging(object list, CellReference cell, object args)
		{
			((InteractiveItemList)list).HandleDragPayload(cell, (ValueEventArgs)args);
		}

		internal static object GetArgsValue(object args)
		{
			return ((ValueEventArgs)args).GetFirst();
		}

		internal static void WriteEditValue(object view, object descriptor, object value)
		{
			((DataViews.GridView)view).SetEditValue((PropertyDescriptor)descriptor, value);
		}

		internal static void RaiseValueChanged(object list, CellReference cell, object args)
		{
			((InteractiveItemList)list).OnValueChanged(cell, (EventArgs)args);
		}
		internal static void InitializeInstance(object a) { }
	}
}

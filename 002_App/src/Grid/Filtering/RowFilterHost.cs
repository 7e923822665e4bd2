/*
 * Holds a row filter callback for one grid cell and tests rows against it. The owning cell is
 * stored at construction and returned by both Owner and ResolveOwner.
 */
using Controls.Views;
using DataGridBinding;
using Filters.Values;

namespace Grid.Filtering
{
	public partial class RowFilterHost : ColorScheme
	{
		public object Filter;

		private object owner;

		public RowFilterHost(GridCell cell)
		{
			InitializeInstance(this);
			owner = cell;
		}

		public GridCell Owner()
		{
			return (GridCell)owner;
		}

		/// <summary>
		/// With no filter set this returns false, so an empty host matches no row.
		/// </summary>
		public bool MatchesFilter(GridPropertyDescriptor column, int preRow, object itemRow)
		{
			if (Filter != null)
			{
				return InvokeFilter(Filter, column, preRow, itemRow);
			}
			return false;
		}

		public GridCell ResolveOwner(GridCell cell)
		{
			return Owner();
		}

		/// <summary>
		/// Filter must hold a RowFilterCallback, or the cast throws InvalidCastException.
		/// </summary>
		internal static bool InvokeFilter(object filter, object column, int gridRow, object itemRow)
		{
			return ((RowFilterCallback)filter).Invoke((GridPropertyDescriptor)column, gridRow, itemRow);
		}

		public delegate bool RowFilterCallback(GridPropertyDescriptor column, int gridRow, object itemRow);
		internal static void InitializeInstance(object a) { }
	}
}

/*
 * Keeps per-row state for a grid: an integer value, seeded from the grid's ScrollStep, which
 * SelectRow clamps at zero and which raises a list-changed notification on the grid's rows
 * whenever it really changes. UpdateSelection flips that value between zero and ScrollStep, and
 * HasRows reports whether it is above zero. Range describes the row as a span from column zero to
 * the last column at the row's current index in the grid.
 */
namespace App.Grid4
{
	using Events.Item;
	using GridControls;
	using CellAddressing;
	using RangeModel;
	using LayoutTypes;
	using GridRows;
	using ColumnVisibility;
	using global::Exceptions;
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using System.Runtime.CompilerServices;

	public partial class GridSelection2
	{
		#region rowCount
		private int rowCount;
		#endregion

		#region grid
		/// <summary>
		/// Held as object and cast back to GridBase2 by the Grid property on every read.
		/// </summary>
		private object grid;
		#endregion

		#region GridSelection2
		[MethodImpl(MethodImplOptions.NoInlining)]
		public GridSelection2(GridBase2 a)
		{
			Diagnostics2.Bootstrapper.Initialize();
			RegisterInstance(this);
			grid = a;
			// Must follow the grid assignment because ScrollStep is read through Grid; a null grid
			// makes this line throw.
			rowCount = Grid.ScrollStep;
		}
		#endregion

		#region GetRowCount
		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public int GetRowCount()
		{
			return rowCount;
		}
		#endregion

		#region SelectRow
		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public void SelectRow(int a)
		{
			// A negative argument is retried as zero, so SelectRow(-3) ends up storing 0.
			if (a >= 0)
			{
				// Equal values are ignored, so the rows collection is notified only on a real
				// change.
				if (rowCount != a)
				{
					rowCount = a;
					((RowCollection)Grid.Rows).OnListChanged(new ItemEventArgs(this));
				}
			}
			else
			{
				SelectRow(0);
			}
		}
		#endregion

		#region GetIndex
		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public int GetIndex()
		{
			// The index is looked up in the grid's row collection on each call rather than stored
			// here.
			return ((RowCollection)Grid.Rows).IndexOfRow(this);
		}
		#endregion

		#region Grid
		[Browsable(false)]
		public GridBase2 Grid
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (GridBase2)grid;
			}
		}
		#endregion

		#region Range
		public TextRange Range
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Without a grid there is no row index or column count, so a ProcessingException
				// is thrown instead.
				if (Grid == null)
					throw new ProcessingException("");
				// Spans the whole row: with index 2 and 5 columns the result is TextRange(2, 0, 2,
				// 4).
				return new TextRange(GetIndex(), 0, GetIndex(), ((ColumnLayoutBase)Grid.Columns).Count - 1);
			}
		}
		#endregion

		#region Tag
		[Browsable(false)]
		public object Tag
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}
		#endregion

		#region autoSizeMode
		/// <summary>
		/// Starts as AutoSizeMode.count and changes only through SetMode.
		/// </summary>
		private AutoSizeMode autoSizeMode = AutoSizeMode.count;
		#endregion

		#region GetMode
		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public AutoSizeMode GetMode()
		{
			return autoSizeMode;
		}
		#endregion

		#region SetMode
		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public void SetMode(AutoSizeMode mode)
		{
			autoSizeMode = mode;
		}
		#endregion

		#region HasRows
		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public bool HasRows()
		{
			return GetRowCount() > 0;
		}
		#endregion

		#region UpdateSelection
		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public void UpdateSelection(bool a)
		{
			if (a)
			{
				// Turning on restores ScrollStep only when the value is currently zero or below,
				// leaving a nonzero value untouched.
				if (!HasRows())
					SelectRow(Grid.ScrollStep);
			}
			else
			{
				// Turning off sets zero only when the value is positive, so no notification fires
				// if it is already zero.
				if (HasRows())
					SelectRow(0);
			}
		}
		#endregion
		internal static void RegisterInstance(object a) { }
	}
}

/*
 * Keeps a selection made only of whole columns as a list of column indexes, and answers column,
 * cell, range and intersection queries from that list. Rows cannot be selected on their own.
 * AttachTo adds a painter for this set to the grid's rule list, and Detach removes that same
 * instance. Each real change raises OnSelectionChanged with the column's cell range as the added
 * or the removed region. Clone expands the indexes into full-height ranges.
 */
using System;
using System.Collections.Generic;
using App.Rules;
using CellAddressing;
using ColumnCollections;
using ColumnVisibility;
using GridControls;
using GridPainting;
using RangeModel;
using Ranges;
using CellHosting;
using RegionSwapEvents;
namespace App.Selection2
{
	public partial class ColumnSelectionSet : CellHost
	{
		/// <summary>
		/// Kept from AttachTo so that Detach removes the same object from the grid's rule list.
		/// </summary>
		private object _Painter;
		//--------------------------------------------------------------------------
		private List<int> _Columns = new List<int>();
		//--------------------------------------------------------------------------
		public override void AttachTo(GridBase2 a_Grid)
		{
			base.AttachTo(a_Grid);
			_Painter = new GridCellPainter(this);
			((List<RuleBase>)((GridBase2)Grid).GetDataSource()).Add((RuleBase)_Painter);
		}
		//--------------------------------------------------------------------------
		public override void Detach()
		{
			((List<RuleBase>)((GridBase2)Grid).GetDataSource()).Remove((RuleBase)_Painter);
			base.Detach();
		}
		//--------------------------------------------------------------------------
		public override bool IsColumnSelected(int a_Index)
		{
			return _Columns.Contains(a_Index);
		}
		//--------------------------------------------------------------------------
		public override void SetColumnSelected(int a_Index, bool a_Value)
		{
			if(a_Value==true)
			{
				// Only a column not already listed is added and reported, so selecting it twice
				// raises one event, with the removed region empty.
				if(_Columns.Contains(a_Index)==false)
				{
					_Columns.Add(a_Index);
					RegionSwapEventArgs arg = new RegionSwapEventArgs(((ColumnLayoutBase)((GridBase2)Grid).Columns).GetCellRangeForColumn(a_Index), TextRange.Empty);
					OnSelectionChanged(arg);
				}
				return;
			}
			// Deselecting a column that is not listed does nothing and raises no event.
			if(_Columns.Contains(a_Index)==true)
			{
				_Columns.Remove(a_Index);
				RegionSwapEventArgs arg1 = new RegionSwapEventArgs(TextRange.Empty, ((ColumnLayoutBase)((GridBase2)Grid).Columns).GetCellRangeForColumn(a_Index));
				OnSelectionChanged(arg1);
			}
		}
		//--------------------------------------------------------------------------
		public override bool IsRowSelected(int a_Index)
		{
			return false; 
		}
		//--------------------------------------------------------------------------
		public override void SetRowSelected(int a_Index, bool a_Value)
		{
			// Row selection is not supported in a column-only selection.
			throw new Exception("The method or operation is not applicable to this object."); 
		}
		//--------------------------------------------------------------------------
		public override bool IsCellSelected(GridPosition a_Cell)
		{
			return IsColumnSelected(a_Cell.Column);
		}
		//--------------------------------------------------------------------------
		public override void SetCellSelected(GridPosition a_Cell, bool a_Value)
		{
			SetColumnSelected(a_Cell.Column, a_Value);
		}
		//--------------------------------------------------------------------------
		public override bool IsRangeSelected(TextRange a_Range)
		{
			// The span is inclusive: Start.Column 2 to End.Column 4 checks columns 2, 3 and 4 and
			// stops at the first unselected one. An end before the start gives true.
			for (int column = a_Range.Start.Column; column <= a_Range.End.Column; column = checked(column + 1))
			{
				if (!IsColumnSelected(column))
				{
					return false;
				}
			}
			return true;
		}
		//--------------------------------------------------------------------------
		public override void SetRangeSelected(TextRange a_Range, bool a_Value)
		{
			for (int column = a_Range.Start.Column; column <= a_Range.End.Column; column = checked(column + 1))
			{
				SetColumnSelected(column, a_Value);
			}
		}
		//--------------------------------------------------------------------------
		protected override void ClearSelection()
		{
			// The snapshot is taken before clearing so that the event can report the old columns
			// as removed.
			RangeSet previous = Clone();
			_Columns.Clear();
			OnSelectionChanged(new RegionSwapEventArgs((RangeSet)null, previous));
		}
		//--------------------------------------------------------------------------
		public override bool IsEmpty()
		{
			return _Columns.Count == 0;
		}
		//--------------------------------------------------------------------------
		public override RangeSet Clone()
		{
			RangeSet to_return = new RangeSet();
			// With no rows there is nothing to cover, so an empty set is returned.
			if (((GridRowModel)((GridBase2)Grid).Rows).Count <= 0)
			{
				return to_return;
			}
			foreach (int column in _Columns)
			{
				// Each selected column becomes one range ending at the last row index, for example
				// 9 when there are 10 rows, and is passed through AdjustRange before it is added.
				to_return.Add(AdjustRange(new TextRange(((GridBase2)Grid).LeftColumn, column, checked(((GridRowModel)((GridBase2)Grid).Rows).Count - 1), column)));
			}
			return to_return;
		}
		//--------------------------------------------------------------------------
		public override bool IntersectsWith(TextRange a_Range)
		{
			// Returns true at the first selected column in the inclusive span.
			for (int column = a_Range.Start.Column; column <= a_Range.End.Column; column = checked(column + 1))
			{
				if (IsColumnSelected(column))
				{
					return true;
				}
			}
			return false;
		}
		//--------------------------------------------------------------------------
	}
}

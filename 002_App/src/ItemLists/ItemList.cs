/*
 * Holds a serializable list of text ranges and answers whether any of them contains a given grid
 * position.
 */
using System;
using System.Collections.Generic;
using CellAddressing;
using RangeModel;

namespace ItemLists
{
	[Serializable]
	public partial class ItemList : List<TextRange>
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool ContainsMatch(GridPosition position)
		{
			// Stops at the first range that contains the position; an empty list returns false.
			foreach (TextRange range in this)
			{
				if (range.ContainsPosition(position))
				{
					return true;
				}
			}
			return false;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ItemList()
		{
			InitializeInstance(this);
		}
		internal static void InitializeInstance(object a) { }
	}
}

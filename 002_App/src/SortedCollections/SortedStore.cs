/*
 * Keeps one sort specification for all cells: the cell argument is ignored, and setting a
 * direction updates the stored spec.
 */
using App.Sorting2;
using CellEvents;
using Controls.Drawing;
using SortingTypes;
using System.Collections;

namespace SortedCollections
{
	public class SortedStore : SortProcessor, IEventArgs
	{
		/// <summary>
		/// Begins with the default direction and no comparer.
		/// </summary>
		private SortSpec items = new SortSpec(default(SortDirection), (IComparer)null);

		public SortSpec Items
		{
			get
			{
				return items;
			}
			set
			{
				items = value;
			}
		}

		public SortSpec GetItems(CellReference cell)
		{
			return items;
		}

		public void SetSortOrder(CellReference cell, SortDirection direction)
		{
			items.sortKey = direction;
		}
	}
}

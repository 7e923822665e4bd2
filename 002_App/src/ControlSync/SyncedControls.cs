/*
 * Keeps a list of ControlItem entries in step with the child controls of one owner control. Adding
 * an item appends it to the list and puts its control into the owner's Controls collection.
 * Removing or clearing takes controls out of that collection as well as out of the list.
 * Enumeration and lookup read only the list, so controls added to the owner by other means are not
 * seen here.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using ControlItems;

namespace ControlSync
{
	public partial class SyncedControls : IEnumerable<ControlItem>, IEnumerable
	{
		/// <summary>
		/// The control whose Controls collection receives every item's control; it is stored as
		/// object and cast on each use.
		/// </summary>
		private object owner;
		private List<ControlItem> items;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public SyncedControls(Control owner)
		{
			items = new List<ControlItem>();
			InitializeInstance(this);
			this.owner = owner;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void RemoveControl(ControlItem item)
		{
			RemoveFromControls(GetControls(owner), GetControl(item));
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Clear2()
		{
			// Controls are detached while iterating, and the list is cleared only afterwards,
			// because clearing inside the loop would invalidate the enumerator.
			foreach (ControlItem item in items)
			{
				RemoveControl(item);
			}
			ClearItems(items);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Add2(ControlItem item)
		{
			items.Add(item);
			AddToControls(GetControls(owner), GetControl(item));
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Remove2(ControlItem item)
		{
			// The control is removed from the owner even when the item was not in the list,
			// because the result of List.Remove is not checked.
			items.Remove(item);
			RemoveControl(item);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ControlItem FindByControl(Control control)
		{
			for (int i = 0; i < GetCount(items); i++)
			{
				// Compares by reference after the object casts, so only the very same control
				// instance matches; the first match in list order is returned, or null if none
				// matches.
				if ((object)control == GetControl(items[i]))
				{
					return items[i];
				}
			}
			return null;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public IEnumerator<ControlItem> GetEnumerator() => items.GetEnumerator();
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetControls(object control) => ((Control)control).Controls;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetControl(object item) => ((ControlItem)item).Control();
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void RemoveFromControls(object controls, object control) => ((Control.ControlCollection)controls).Remove((Control)control);
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void ClearItems(object list) => ((List<ControlItem>)list).Clear();
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void AddToControls(object controls, object control) => ((Control.ControlCollection)controls).Add((Control)control);
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetCount(object list) => ((List<ControlItem>)list).Count;
		internal static void InitializeInstance(object a) { }
	}
}

/*
 * Keeps an ordered list of MenuWrappers.MenuItemWrapper objects on top of CollectionBase, whose
 * inner List does all storage, lookup and bounds checks. The constructors and both CopyFrom
 * overloads append items in source order after any already present, so duplicates are kept.
 * GetEnumerator hides the base version, so foreach gets an ItemEnumerator that wraps the base
 * enumerator and returns typed items.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace ItemCollections
{
	public class ItemCollection : System.Collections.CollectionBase
	{
		public ItemCollection(): base()
		{
		}
		public ItemCollection(MenuWrappers.MenuItemWrapper[] items)
		{
			CopyFrom(items);
		}
		public ItemCollection(ItemCollection items): base()
		{
			CopyFrom(items);
		}
		public virtual void CopyFrom(MenuWrappers.MenuItemWrapper[] items)
		{
			// A null array fails on items.Length, and a null entry makes List.Add throw
			// ArgumentNullException through CollectionBase validation.
			for(int index=0;index < items.Length;++index)
			{
				List.Add(((MenuWrappers.MenuItemWrapper)items[index]));
			}
		}
		public virtual void CopyFrom(ItemCollection items)
		{
			ItemCollection.ItemEnumerator enumerator=items.GetEnumerator();
			try
			{
				// Passing this collection to its own CopyFrom makes MoveNext throw
				// InvalidOperationException after the first add, because the base enumerator sees
				// the list change.
				while (enumerator.MoveNext())
				{
					MenuWrappers.MenuItemWrapper item=enumerator.GetCurrentItem();
					List.Add(((object)(item)));
				}
			}
			finally
			{
				IDisposable disposable = enumerator as System.IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}
		public virtual void Add(MenuWrappers.MenuItemWrapper item)
		{
			List.Add(((MenuWrappers.MenuItemWrapper)(item)));
		}
		public virtual bool Contains(MenuWrappers.MenuItemWrapper item)
		{
			return(List.Contains(((object)(item))));
		}
		public virtual int IndexOf(MenuWrappers.MenuItemWrapper item)
		{
			return(List.IndexOf(((object)(item))));
		}
		public virtual void Insert(int index, MenuWrappers.MenuItemWrapper item)
		{
			List.Insert(index, ((object)(item)));
		}
		public virtual MenuWrappers.MenuItemWrapper this [int index] 
		{
			get
			{
				return ((MenuWrappers.MenuItemWrapper)(List[index]));
			}
			set
			{
				List[index] = value;
			}
		}
		/// <summary>
		/// Only the first item equal to the argument is removed; if none matches, the list is
		/// unchanged.
		/// </summary>
		public virtual void Remove(MenuWrappers.MenuItemWrapper item)
		{
			List.Remove(((object)(item)));
		}
		public new virtual ItemCollection.ItemEnumerator GetEnumerator()
		{
			return(new ItemCollection.ItemEnumerator(this));
		}
		public class ItemEnumerator : object, IEnumerator
		{
			private object baseEnumerator;
			public ItemEnumerator(ItemCollection collection)
			{
				// The base enumerator is stored as object and cast on every call to MoveNext,
				// Reset and Current.
				baseEnumerator = ((System.Collections.CollectionBase)(collection)).GetEnumerator();
			}
			public MenuWrappers.MenuItemWrapper GetCurrentItem()
			{
				return ((MenuWrappers.MenuItemWrapper)(((System.Collections.IEnumerator)(baseEnumerator)).Current));
			}
			object System.Collections.IEnumerator.Current 
			{
				get
				{
					return ((object)(((MenuWrappers.MenuItemWrapper)(((System.Collections.IEnumerator)(baseEnumerator)).Current))));
				}
			}
			public bool MoveNext()
			{
				return(((System.Collections.IEnumerator)(baseEnumerator)).MoveNext());
			}
			public void Reset()
			{
				((System.Collections.IEnumerator)(baseEnumerator)).Reset();
			}
		}
	}
}

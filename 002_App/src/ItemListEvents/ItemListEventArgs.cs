/*
 * Event data naming the sortable column that raised it, with a list of elements and a modified
 * flag that handlers can replace or set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Sorting2;
using Elements;
namespace ItemListEvents;

public class ItemListEventArgs : EventArgs
{
	private object source;

	private IList<Element> items;

	private bool isModified;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public ItemListEventArgs(SortableColumn a)
	{
		// The source is fixed once constructed; items stays null and isModified false until a
		// setter is called.
		source = a;
	}

	[CompilerGenerated]
	[SpecialName]
	public SortableColumn GetSource()
	{
		return (SortableColumn)source;
	}

	[CompilerGenerated]
	[SpecialName]
	public IList<Element> GetItems()
	{
		return items;
	}

	[CompilerGenerated]
	[SpecialName]
	public void SetItems(IList<Element> value)
	{
		items = value;
	}

	[CompilerGenerated]
	[SpecialName]
	public bool GetIsModified()
	{
		return isModified;
	}

	[CompilerGenerated]
	[SpecialName]
	public void SetIsModified(bool a)
	{
		isModified = a;
	}
}

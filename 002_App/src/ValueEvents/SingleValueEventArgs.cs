/*
 * Event data wrapping one Element, fixed at construction and returned by GetValue through a cast
 * from its object field.
 */
using System;
using System.Runtime.CompilerServices;
using Elements;
namespace ValueEvents;

public class SingleValueEventArgs : EventArgs
{
	[CompilerGenerated]
	private readonly object value;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public SingleValueEventArgs(Element a)
	{
		value = a;
	}

	[CompilerGenerated]
	[SpecialName]
	public Element GetValue()
	{
		return (Element)value;
	}
}

/*
 * List item holding one Element in a read-only field; IsElementValid returns what that element's
 * IsCollapsed reports.
 */
using System.Runtime.CompilerServices;
using Elements;
using Platform;
namespace ValueItems;

public class ValueItem : ListItemBase
{
	[CompilerGenerated]
	private readonly object element;

	[CompilerGenerated]
	[SpecialName]
	public Element GetElement()
	{
		return (Element)element;
	}

	[CompilerGenerated]
	[SpecialName]
	public bool IsElementValid()
	{
		return GetElement().IsCollapsed();
	}
}

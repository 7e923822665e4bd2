/*
 * Exposes the current SplitLayout and its ILayoutKind, plus a LayoutChanged event for listeners.
 */
using SplitLayouts;
using Ui.Layouts;
using System;
namespace Layout.Contracts
{
	public interface ILayoutHost
	{
		event EventHandler LayoutChanged;
		SplitLayout CurrentLayout
		{
			get;
		}
		ILayoutKind Type
		{
			get;
		}
	}
}

using System;
using System.Windows.Forms;
using App.Scrolling;

namespace App.Scrolling2
{
	// The scroll bar's Scroll event: its value changes reach the forward handler
	// (VisibleChangeCB), which scroll groups listen to.
	public partial class RangeScrollBar
	{
		public RangeScrollBar()
		{
			ValueChanged += VisibleChangeCB;
		}

		event ScrollEventHandler IScrollBar.Scroll
		{
			add { mForwardDele += value; }
			remove { mForwardDele -= value; }
		}

		internal static void AddVisibleChangedHandler(object a, EventHandler b) => ((Control)a).VisibleChanged += b;

		internal static void RemoveVisibleChangedHandler(object a, EventHandler b) => ((Control)a).VisibleChanged -= b;
	}
}

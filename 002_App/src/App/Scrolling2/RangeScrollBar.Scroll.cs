using System;
using System.Windows.Forms;
using App.Scrolling;

namespace App.Scrolling2
{
	public partial class RangeScrollBar
	{
		/// <summary>
		/// Each change of the value is told to the Scroll listeners (scroll groups keep their bars
		/// in step through it).
		/// </summary>
		public RangeScrollBar()
		{
			InitializeComponent();
			ValueChanged += VisibleChangeCB;
		}

		event ScrollEventHandler IScrollBar.Scroll
		{
			add { mForwardDele += value; }
			remove { mForwardDele -= value; }
		}

		internal static void AddVisibleChangedHandler(object a, object b) => ((Control)a).VisibleChanged += (EventHandler)b;

		internal static void RemoveVisibleChangedHandler(object a, object b) => ((Control)a).VisibleChanged -= (EventHandler)b;
	}
}

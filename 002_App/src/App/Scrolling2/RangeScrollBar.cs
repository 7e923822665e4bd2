/*
 * Image progress bar that also serves as a scroll bar and range value: its int Value is exposed
 * through read/write methods and long-typed range members, the mouse wheel shifts Value by the
 * wheel delta, and enabled and visible state forward to the base control.
 */
using System;
using System.Windows.Forms;
using App.Scrolling;
using ImageControls;
using Visibility;
using Controls.Numeric;

namespace App.Scrolling2
{
	public partial class RangeScrollBar : ImageProgressBar, IScrollBar, IRangeValue, IEnableVisible
	{
		private ScrollEventHandler mBackDele = null;
		private ScrollEventHandler mForwardDele = null;
 
		/// <summary>
		/// Raises the forward scroll handler, if one is set, with a First event at position 0.
		/// </summary>
		private void VisibleChangeCB(object sender, EventArgs e)
		{
			//通知方向键点击
			ScrollEventArgs arg = new ScrollEventArgs(ScrollEventType.First, 0, 0);
			if (mForwardDele != null)
				mForwardDele(sender, arg);
		}

		//判断滚轮方向
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// The raw delta is added, so one wheel notch up (delta 120) raises Value by 120 before
			// the base handler runs.
			Value = Value + e.Delta;
			base.OnMouseWheel(e);
		}

		public int ReadValue()
		{
			return Value;
		}
		public void WriteValue(int value)
		{
			Value = value;
		}
		public long Minimum
		{
			get { return Minimum2(); }
			set { SetMinimum((int)value); }
		}
		public long Maximum
		{
			get { return Maximum2(); }
			set { SetMaximum((int)value); }
		}
		/// <summary>
		/// Long-typed view of the int Value; the setter narrows with a cast.
		/// </summary>
		long IRangeValue.CurrentValue
		{
			get { return Value; }
			set { Value = (int)value; }
		}

		int IScrollBar.SmallChange { get { return SmallChange2(); } set { SetSmallChange(value); } }
		int IScrollBar.LargeChange { get { return LargeChange2(); } set { SetLargeChange(value); } }

		event EventHandler IRangeValue.ValueChanged
		{
			add { ValueChanged += value; }
			remove { ValueChanged -= value; }
		}

		bool IEnableVisible.Enabled
		{
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}
		bool IEnableVisible.Visible
		{
			get { return base.Visible; }
			set { base.Visible = value; }
		}
		event EventHandler IEnableVisible.EnabledChanged
		{
			add { base.EnabledChanged += value; }
			remove { base.EnabledChanged -= value; }
		}
		event EventHandler IEnableVisible.VisibleChanged
		{
			add { AddVisibleChangedHandler(this, value); }
			remove { RemoveVisibleChangedHandler(this, value); }
		}

		internal static void InitializeComponent()
		{
			Diagnostics2.Bootstrapper.Initialize();
		}
	}
}

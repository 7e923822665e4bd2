/*
 * Combo box exposing its text-changed, enabled and visible members through two interfaces by
 * forwarding to the base control; construction runs the diagnostics bootstrapper.
 */
using System;
using System.Windows.Forms;
using Visibility;

namespace App.Controls2
{
	//指定修订版本的输入框
	public partial class SelectableComboBox : ComboBox, TextChangedArgs, IEnableVisible
	{
		public SelectableComboBox()
		{
			InitializeComponent();
			InitializeInstance(this);
		}

		event EventHandler TextChangedArgs.TextChanged
		{
			// Subscribing goes through AddTextChangedHandler, but unsubscribing detaches straight
			// from base.TextChanged.
			add { AddTextChangedHandler(this, value); }
			remove { base.TextChanged -= value; }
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
			// Unlike EnabledChanged above, visible-changed subscriptions are routed through helper
			// methods.
			add { AddVisibleChangedHandler(this, value); }
			remove { RemoveVisibleChangedHandler(this, value); }
		}

		internal static void InitializeComponent()
		{
			Diagnostics2.Bootstrapper.Initialize();
		}
		internal static void InitializeInstance(object a) { }
	}
}

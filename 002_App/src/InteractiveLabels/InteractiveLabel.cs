/*
 * A Label that fits its text and has light grey text. It passes its click, enabled and visible
 * members to IClickable and IEnableVisible through explicit implementations that forward to the
 * base Label.
 */
using MenuRendering;
using Theming;
using ToolStripRendering;
using InteractiveLabels;
using ContextMenus2;
using Docking.Items;
using Menus3;
using ToolStripStyling;
using LabelStyling;

using System;
using System.Windows.Forms;
using System.Drawing;

namespace InteractiveLabels
{
	public class InteractiveLabel : System.Windows.Forms.Label, ClickableControls.IClickable, Visibility.IEnableVisible
	{
		public InteractiveLabel()
		{
			// AutoSize on lets the label resize to fit its text, unlike the fixed-size menu item.
			this.AutoSize = true;
			ForeColor = Color.Gainsboro;
		}
		event System.EventHandler ClickableControls.IClickable.Click
		{
			add
			{
				base.Click += value;
			}
			remove
			{
				base.Click -= value;
			}
		}
		/// <summary>
		/// Forwards to base.Enabled, so the interface adds no state of its own and changes still
		/// raise EnabledChanged.
		/// </summary>
		bool Visibility.IEnableVisible.Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
			}
		}
		bool Visibility.IEnableVisible.Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				base.Visible = value;
			}
		}
		event System.EventHandler Visibility.IEnableVisible.EnabledChanged
		{
			add
			{
				base.EnabledChanged += value;
			}
			remove
			{
				base.EnabledChanged -= value;
			}
		}
		event System.EventHandler Visibility.IEnableVisible.VisibleChanged
		{
			add
			{
				base.VisibleChanged += value;
			}
			remove
			{
				base.VisibleChanged -= value;
			}
		}
	}
}

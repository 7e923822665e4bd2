/*
 * A menu item with light grey text and a fixed size. It exposes its inherited click, check,
 * visibility and enabled members through explicit implementations of IClickable, ICheckable and
 * IEnableVisible, so code holding only those interfaces gets the standard ToolStripMenuItem
 * behaviour.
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

namespace Docking.Items
{
	public class CheckableMenuItem : System.Windows.Forms.ToolStripMenuItem, ClickableControls.IClickable, global::Controls.Checkable.ICheckable, Visibility.IEnableVisible
	{
		public CheckableMenuItem()
		{
			// With AutoSize off, the item keeps whatever size it is given instead of growing to
			// fit its text.
			this.AutoSize = false;
			ForeColor = Color.Gainsboro;
		}
		/// <summary>
		/// Handlers attach straight to the base event, so they run on every ordinary click, the
		/// same as handlers attached directly.
		/// </summary>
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
		event System.EventHandler global::Controls.Checkable.ICheckable.CheckedChanged
		{
			add
			{
				base.CheckedChanged += value;
			}
			remove
			{
				base.CheckedChanged -= value;
			}
		}
		/// <summary>
		/// Reads and writes base.Checked, so a change made through the interface raises
		/// CheckedChanged like any other change.
		/// </summary>
		bool global::Controls.Checkable.ICheckable.Checked
		{
			get
			{
				return base.Checked;
			}
			set
			{
				base.Checked = value;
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

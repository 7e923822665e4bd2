/*
 * Wraps a Windows Forms MenuItem and keeps its own Click handler list plus an optional parent
 * MenuButton. A click on the inner item reaches OnMenuItemClick, which passes a MenuItemEventArgs
 * carrying this wrapper to the parent's RaiseOnClick. Click subscribers run only through OnClick.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace MenuWrappers
{
	public partial class MenuItemWrapper
	{
		internal System.Windows.Forms.MenuItem	menuItem;
		private object tag;
        private System.EventHandler clickHandler;
        private MenuButtons.MenuButton parent;

		public MenuItemWrapper(string a)
		: this(a, null)
		{
			Diagnostics2.Bootstrapper.Initialize();
		}

		public MenuItemWrapper(string a, System.EventHandler b)
		: this(a, b, null)
		{
			Diagnostics2.Bootstrapper.Initialize();
		}

		public MenuItemWrapper(string a, System.EventHandler b, System.Drawing.Image c)
		{
			Diagnostics2.Bootstrapper.Initialize();
			InitializeBase(this);
			this.menuItem = new System.Windows.Forms.MenuItem();
			this.Setup(a, b);
		}

		public MenuItemWrapper(string a, System.EventHandler b, System.Windows.Forms.ImageList c, int d)
		{
			Diagnostics2.Bootstrapper.Initialize();
			InitializeBase(this);
			this.menuItem = new System.Windows.Forms.MenuItem();
			this.Setup(a, b);
		}

		private void Setup(string a, System.EventHandler b)
		{
			// Every constructor reaches Setup, so the inner item's click is always wired to the
			// parent forwarding.
			this.menuItem.Click += new System.EventHandler(this.OnMenuItemClick);
			this.Text = a;
			// A null handler is skipped, leaving clickHandler null until someone subscribes.
			if ((object) b != null)
				this.Click += b;
		}

		public object GetTag()
		{
			return this.tag;
		}

		public void SetTag(object a)
		{
			this.tag = a;
		}

		public string Text
		{
			get { return this.menuItem.Text; }
			set { this.menuItem.Text = value; }
		}

      public event System.EventHandler Click
      {
         add { clickHandler = (System.EventHandler)global::System.Delegate.Combine(clickHandler, value); }
         remove { clickHandler = (System.EventHandler)global::System.Delegate.Remove(clickHandler, value); }
      }

		public void OnClick(System.EventArgs a)
		{
			// With no subscribers the call does nothing.
			if (clickHandler == null)
				return;

			clickHandler.Invoke(this, a);
		}

		public MenuButtons.MenuButton GetParent()
		{
			return this.parent;
		}

		public void SetParent(MenuButtons.MenuButton a)
		{
			this.parent = a;
		}

		private void OnMenuItemClick(object a, System.EventArgs b)
		{
			// Clicks are dropped until SetParent supplies a parent.
			if (this.parent == null)
				return;

			this.parent.RaiseOnClick(new MenuEvents.MenuItemEventArgs(this));
		}
		internal static void InitializeBase(object a) { }
	}
}

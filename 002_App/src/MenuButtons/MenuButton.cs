/*
 * Builds a composite control from a main button that fills the area and a narrow arrow button
 * docked on its right. Both can drop a context menu, built from wrapped menu items, beneath the
 * main button. Clicking the arrow rebuilds the menu from MenuItems and shows it. A main-button
 * click does the same when Style is not its default value; otherwise it raises OnClick for the
 * first item, or with a null item when the list is empty or null. OnClick notifies the item's
 * owner menu and then ClickSubscribers, while text, colors, font, image, dialog result and the
 * IButtonControl calls are passed through to the inner buttons.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Controls;
using MenuEvents;
using MenuWrappers;
using Events.Tokens;

namespace MenuButtons
{
    [System.ComponentModel.DefaultEvent("Click")]
    public class MenuButton : System.Windows.Forms.UserControl, System.Windows.Forms.IButtonControl
    {
        private System.Windows.Forms.Button button;
        private PaintedButton arrowButton;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Multicast delegate built up by the ClickSubscribers accessors; it is null until a
        /// handler is added and becomes null again once the last one is removed, which is why
        /// OnClick checks it before invoking.
        /// </summary>
        private ClickHandler clickSubscribers;

        // Specify a context menu style button. A context menu button has a drop-down arrow connected to the associated context menu. 
        //   Depending on the style, users can left click either the drop-down arrow 
        //    that is connected to the associated context menu or the actual button to display the context menu.  
        // Implements the IButtonControl interface to provide notification of a dialog box to process the Click event of a button
        internal System.Windows.Forms.ContextMenu contextMenu = new System.Windows.Forms.ContextMenu();
        private ItemCollections.ItemCollection menuItems = new ItemCollections.ItemCollection();
        /// <summary>
        /// With the default value the main button raises a click and only the arrow opens the menu;
        /// any other value makes both parts open the menu.
        /// </summary>
        private MenuStyle style = default(MenuStyle);

        public MenuButton()
        {
            InitializeComponent();
            // Transparent back colors are rejected by WinForms unless SupportsTransparentBackColor
            // is enabled first, so this order must be kept.
            SetStyle( ControlStyles.SupportsTransparentBackColor, true );
            BackColor = System.Drawing.Color.Transparent;
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( !( components == null ) )
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MenuButton));
            button = new System.Windows.Forms.Button();
            arrowButton = new PaintedButton();
            SuspendLayout();
            // 
            // button
            // 
            button.Dock = System.Windows.Forms.DockStyle.Fill;
            button.Location = new System.Drawing.Point(0, 0);
            button.Name = Localization3.StringTable.GetFormatName(218202);
            button.Size = new System.Drawing.Size(61, 23);
            button.TabIndex = 0;
            button.Text = Localization3.StringTable.GetFormatName(218218);
            button.Click += new System.EventHandler(this.button_Click);
            // 
            // arrowButton
            // 
            arrowButton.Dock = System.Windows.Forms.DockStyle.Right;
            arrowButton.Location = new System.Drawing.Point(61, 0);
            arrowButton.Name = Localization3.StringTable.GetFormatName(218236);
            arrowButton.Size = new System.Drawing.Size(14, 23);
            arrowButton.TabIndex = 1;
            arrowButton.Click += new System.EventHandler(this.arrowButton_Click);
            // 
            // MenuButton
            // 
            Controls.Add(button);
            Controls.Add(arrowButton);
            Name = Localization3.StringTable.GetFormatName(218254);
            Size = new System.Drawing.Size(75, 23);
            ResumeLayout(false);
        }
        #endregion

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public override string Text
        {
            get { return button.Text; }
            set
            {
                button.Text = value;
                // Base Text is written too, so the UserControl's own Text stays in step with what
                // the inner button shows.
                base.Text = value;
            }
        }

        [Browsable(false)]
        public new System.Drawing.Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public override System.Drawing.Color ForeColor
        {
            get { return base.ForeColor; }
            set
            {
                // Color and font are pushed into both child buttons here, while the getter reads
                // only the control's own value.
                button.ForeColor = value;
                arrowButton.ForeColor = value;
                base.ForeColor = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public override System.Drawing.Font Font
        {
            get { return base.Font; }
            set
            {
                button.Font = value;
                arrowButton.Font = value;
                base.Font = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public virtual System.Drawing.ContentAlignment TextAlign
        {
            get { return button.TextAlign; }
            set { button.TextAlign = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public virtual System.Drawing.Image Image
        {
            get { return button.Image; }
            set { button.Image = value; }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual System.Drawing.ContentAlignment ImageAlign
        {
            get { return button.ImageAlign; }
            set { button.ImageAlign = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public virtual System.Windows.Forms.DialogResult DialogResult
        {
            get { return button.DialogResult; }
            set { button.DialogResult = value; }
        }

        /// <summary>
        /// Clicking the main button raises its Click event, so a form's accept or cancel key runs
        /// button_Click and its style-dependent behavior.
        /// </summary>
        public void PerformClick()
        {
            button.PerformClick();
        }

        public void NotifyDefault(bool value)
        {
            button.NotifyDefault(value);
        }

        public event ClickHandler ClickSubscribers
        {
            // Delegate.Combine and Delegate.Remove return new delegates, so the field is replaced
            // rather than changed in place.
            add { clickSubscribers = (ClickHandler)Delegate.Combine(clickSubscribers, value); }
            remove { clickSubscribers = (ClickHandler)Delegate.Remove(clickSubscribers, value); }
        }

        protected virtual void OnClick(MenuItemEventArgs e)
        {
            // The owner menu is notified before any ClickSubscribers handler runs.
            if (e.GetOwnerMenu() != null)
            {
                e.GetOwnerMenu().OnClick(EventArgs.Empty);
            }
            if (clickSubscribers != null)
            {
                clickSubscribers(this, e);
            }
        }

        internal void RaiseOnClick(MenuItemEventArgs e)
        {
            OnClick(e);
        }

        private void button_Click(object sender, System.EventArgs e)
        {
            // Any non-default style makes the main button behave exactly like the arrow.
            if (style != default(MenuStyle))
            {
                arrowButton_Click(sender, e);
                return;
            }
            // For example, with three items the event carries the first; with none, or a null
            // list, it carries a null item, so handlers must allow that.
            if (menuItems == null || menuItems.Count <= 0)
            {
                OnClick(new MenuItemEventArgs(null));
            }
            else
            {
                OnClick(new MenuItemEventArgs((MenuItemWrapper)menuItems[0]));
            }
        }

        private void arrowButton_Click(object sender, System.EventArgs e)
        {
            // With an empty or null list no menu is opened and nothing is raised.
            if (menuItems == null || menuItems.Count <= 0)
            {
                return;
            }
            // The menu is cleared and refilled on every open, so changes made to MenuItems since
            // the last open are picked up. Each wrapper gets this control as its parent before its
            // inner menu item is added.
            contextMenu.MenuItems.Clear();
            ItemCollections.ItemCollection.ItemEnumerator enumerator = menuItems.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    MenuItemWrapper item = (MenuItemWrapper)enumerator.GetCurrentItem();
                    item.SetParent(this);
                    contextMenu.MenuItems.Add(item.menuItem);
                }
            }
            finally
            {
                // The enumerator is disposed only when it implements IDisposable.
                IDisposable disposable = (object)enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            // The point is in the button's coordinates, so the menu appears under its lower-left
            // corner; at the designer height of 23 that is (0, 23).
            contextMenu.Show(button, new System.Drawing.Point(0, button.Height));
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ItemCollections.ItemCollection MenuItems
        {
            get { return menuItems; }
            // The setter accepts null, which both click paths treat like an empty list.
            set { menuItems = value; }
        }

        [DefaultValue(default(MenuStyle))]
        public MenuStyle Style
        {
            // Changing the style has no immediate visual effect; it is read on the next click.
            get { return style; }
            set { style = value; }
        }
    }
}

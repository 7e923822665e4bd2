/*
 * Shows a borderless, topmost 35 by 35 window filled by one gradient button; clicking it or
 * pressing Return opens the form's ContextMenuStrip near the cursor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SollaBex.Properties;
using RepeatGradientButtons;
using ButtonImageDisplay;

namespace Resources2
{
    public partial class PopupForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private GradientRepeatButton buttonMenu;
        /// <summary>
        /// Holds the ImageList that InitializeComponent loads from resources, with keys set for its
        /// seven images.
        /// </summary>
        public object ButtonImages;

        public PopupForm()
        {
            InitializeComponent();

            // Equal Size, MinimumSize and MaximumSize lock the window at 35 by 35, one pixel
            // narrower than the designer's 36-pixel client width.
            Size = new Size(35, 35);
            MinimumSize = new Size(35, 35);
            MaximumSize = new Size(35, 35);
            buttonMenu.KeyDown += ButtonMenu_KeyDown;
        }

        private void ButtonMenu_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;
            // Positions the menu by cursor, not button: a cursor at (100, 200) opens it at (100,
            // 215).
            ContextMenuStrip.Show(Cursor.Position.X, Cursor.Position.Y + 15);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Reapplies the size lock once the window is displayed.
            Size = new Size(35, 35);
            MinimumSize = new Size(35, 35);
            MaximumSize = new Size(35, 35);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            bool isReturn = e.KeyCode == Keys.Return;
            if (isReturn)
                ContextMenuStrip.Show(Cursor.Position.X, Cursor.Position.Y + 15);
            base.OnKeyDown(e);
        }

        private void ButtonMenu_Click(object sender, EventArgs e)
        {
            ContextMenuStrip.Show(Cursor.Position.X, Cursor.Position.Y + 15);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing components also releases the ImageList it owns.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(PopupForm));
            var imageList = new ImageList(components);
            ButtonImages = imageList;
            buttonMenu = new GradientRepeatButton();
            SuspendLayout();
            imageList.ImageStream = (ImageListStreamer)resources.GetObject("const.itemsImage");
            imageList.TransparentColor = Color.Transparent;
            imageList.Images.SetKeyName(0, "Symbol-Configuration-Directory.png");
            imageList.Images.SetKeyName(1, "Symbol-Configuration.png");
            imageList.Images.SetKeyName(2, "Symbol-Container.png");
            imageList.Images.SetKeyName(3, "Symbol-Local-Storage-2.png");
            imageList.Images.SetKeyName(4, "Symbol-Local-Storage.png");
            imageList.Images.SetKeyName(5, "Symbol-Plug-in-1.png");
            imageList.Images.SetKeyName(6, "Symbol-Plug-in-2.png");
            buttonMenu.Checked = false;
            buttonMenu.SetSuspended(false);
            buttonMenu.Dock = DockStyle.Fill;
            buttonMenu.FlatAppearance.BorderColor = Color.FromArgb(224, 224, 224);
            buttonMenu.GradientBeginColor = Color.FromArgb(64, 64, 64);
            buttonMenu.PressedGradientBeginColor = Color.FromArgb(64, 64, 64);
            buttonMenu.PressedGradientEndColor = Color.Brown;
            buttonMenu.GradientEndColor = Color.FromArgb(64, 64, 64);
            buttonMenu.FocusGradientBeginColor = Color.FromArgb(64, 64, 64);
            buttonMenu.FocusGradientEndColor = Color.DarkOrange;
            buttonMenu.RepeatOnHold = false;
            buttonMenu.RepeatInterval = 100;
            buttonMenu.Image = Resources.Symbol_Configuration;
            buttonMenu.Location = new Point(0, 0);
            buttonMenu.Name = "buttonMenu";
            buttonMenu.Size = new Size(36, 35);
            buttonMenu.TabIndex = 0;
            buttonMenu.Text = "Menu";
            buttonMenu.SetImageAlignment(DisplayMode2.Image);
            buttonMenu.SetTag(null);
            buttonMenu.UseVisualStyleBackColor = true;
            AddClickHandler(buttonMenu, new EventHandler(ButtonMenu_Click));
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(64, 64, 64);
            ClientSize = new Size(36, 35);
            ControlBox = false;
            Controls.Add(buttonMenu);
            Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            ForeColor = Color.FromArgb(224, 224, 224);
            FormBorderStyle = FormBorderStyle.None;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Form1";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "";
            TopMost = true;
            ResumeLayout(false);
        }

        /// <summary>
        /// Throws InvalidCastException unless a is a Control and b an EventHandler.
        /// </summary>
        internal static void AddClickHandler(object a, object b) => ((Control)a).Click += (EventHandler)b;
    }
}

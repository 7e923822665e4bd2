using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Selralin
{
    /// <summary>How a cTabControl draws the tab headers.</summary>
    public enum TabRenderStyle
    {
        /// <summary>The tab control draws its own headers.</summary>
        Default,
        /// <summary>The headers are drawn in this class's colours.</summary>
        Custom
    }

    /// <summary>
    /// Draws the tab headers of an existing tab control, found by its window handle, in its own
    /// colours: a gradient for plain tabs, one colour for the selected tab and another for the
    /// selected tab while the control has focus, each with its text colour and a border. It turns
    /// the control's owner drawing on and paints in its DrawItem event, so it does the same work
    /// wherever Windows Forms runs.
    /// </summary>
    public class cTabControl
    {
        private readonly TabControl tabControl;
        private TabRenderStyle tabDrawingStyle;

        public cTabControl(IntPtr handle)
        {
            tabControl = Control.FromHandle(handle) as TabControl;
            if (tabControl != null)
                tabControl.DrawItem += OnDrawItem;
        }

        public Color TabBorderColor { get; set; }
        public Color TabFocusedColor { get; set; }
        public Color TabFocusedForeColor { get; set; }
        public Color TabSelectedColor { get; set; }
        public Color TabSelectedForeColor { get; set; }
        public Color TabGradientBegin { get; set; }
        public Color TabGradientEnd { get; set; }
        public Color TabForeColor { get; set; }

        public TabRenderStyle TabDrawingStyle
        {
            get { return tabDrawingStyle; }
            set
            {
                tabDrawingStyle = value;
                if (tabControl == null)
                    return;
                tabControl.DrawMode = value == TabRenderStyle.Custom ? TabDrawMode.OwnerDrawFixed : TabDrawMode.Normal;
                tabControl.Invalidate();
            }
        }

        private void OnDrawItem(object sender, DrawItemEventArgs e)
        {
            if (tabDrawingStyle != TabRenderStyle.Custom || e.Index < 0 || e.Index >= tabControl.TabCount)
                return;

            Rectangle bounds = tabControl.GetTabRect(e.Index);
            bool selected = e.Index == tabControl.SelectedIndex;
            bool focused = selected && tabControl.Focused;
            Color foreColor = focused ? TabFocusedForeColor : selected ? TabSelectedForeColor : TabForeColor;

            if (focused || selected)
            {
                using (Brush brush = new SolidBrush(focused ? TabFocusedColor : TabSelectedColor))
                    e.Graphics.FillRectangle(brush, bounds);
            }
            else if (bounds.Width > 0 && bounds.Height > 0)
            {
                using (Brush brush = new LinearGradientBrush(bounds, TabGradientBegin, TabGradientEnd, LinearGradientMode.Vertical))
                    e.Graphics.FillRectangle(brush, bounds);
            }

            using (Pen pen = new Pen(TabBorderColor))
                e.Graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);

            TextRenderer.DrawText(e.Graphics, tabControl.TabPages[e.Index].Text, tabControl.Font, bounds, foreColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
        }
    }
}

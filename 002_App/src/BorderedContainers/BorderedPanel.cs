using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EditorStyles;

namespace BorderedContainers
{
    /// <summary>
    /// A user control that draws its own border: the system's control border, or none.
    /// </summary>
    [ToolboxItem(false)]
    public class BorderedPanel : UserControl
    {
        private EditorStyle borderStyle = EditorStyle.System;

        public BorderedPanel()
        {
            // Repaints the whole control on resize; otherwise the border stays drawn at the former
            // size.
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// new hides UserControl.BorderStyle, so code holding a base-type reference gets the base
        /// property.
        /// </summary>
        [DefaultValue(EditorStyle.System)]
        public new EditorStyle BorderStyle
        {
            get { return borderStyle; }
            set
            {
                // Same value: no event and no repaint.
                if (borderStyle == value)
                {
                    return;
                }
                borderStyle = value;
                OnBorderStyleChanged(EventArgs.Empty);
                Invalidate();
            }
        }

        public event EventHandler BorderStyleChanged;

        protected virtual void OnBorderStyleChanged(EventArgs e)
        {
            BorderStyleChanged?.Invoke(this, e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (borderStyle == EditorStyle.System)
            {
                // Drawn after the base paint, so the one-pixel ControlDark line lies on top of the
                // background.
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            }
        }
    }
}

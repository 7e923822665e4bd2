using System;
using System.Drawing;
using System.Windows.Forms;
using ToolTipWrapper;

namespace Events3
{
    /// <summary>The icon beside a tooltip's title.</summary>
    public enum ToolTipIcon2
    {
        None,
        Info,
        Warning,
        Error
    }

    /// <summary>
    /// A tooltip about to pop up: the text it shows and, where set, the look it takes for this
    /// popup only.
    /// </summary>
    public class ToolTipEventArgs : EventArgs
    {
        private ToolTipNativeWindow toolTip;

        public void SetToolTipControl(ToolTipNativeWindow value) => toolTip = value;

        public string Text { get; set; }

        public RightToLeft RightToLeft { get; set; }

        public bool? IsBalloon { get; set; }

        public Color? BackColor { get; set; }

        public Color? ForeColor { get; set; }

        public string Title { get; set; }

        public ToolTipIcon2? StandardIcon { get; set; }

        public int? AutoPopDelay { get; set; }

        public Font Font { get; set; }
    }
}

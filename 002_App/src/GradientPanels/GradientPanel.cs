/*
 * Draws a panel's own background: each repaint fills the client area with a vertical blend between
 * two colors, outlines it and centers the bottom text near the lower edge. The designer-visible
 * properties only store fields that OnPaint reads.
 */
namespace GradientPanels
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public partial class GradientPanel : Panel
    {

        [Category("Group"), Description("Border Color")]
        public Color BorderColor
        {
            get{ return this.borderColor;}
            set{ this.borderColor = value;}
        }

        [Description("Gradient upper color"), Category("Group")]
        public Color GradientUpperColor
        {
            get{ return this.gradientUpperColor;}
            set{ this.gradientUpperColor = value;} 
        }

        [Description("Gradient bottom color"), Category("Group")]
        public Color GradientBottomColor
        {
            get{ return this.gradientBottomColor;}
            set{ this.gradientBottomColor = value;} 
        }

        [Description("Text display at bottom of the panel"), Category("Group")]
        public string BottomText
        {
            get{ return this.bottomText;}
            set{ this.bottomText = value;} 
        }

        public GradientPanel()
        {
            ApplyPanelStyle(this);
            this.BorderColor = Color.Silver;
            // Both ends start equal, so the default background is a flat dark gray.
            this.GradientUpperColor = Color.FromArgb(0x40, 0x40, 0x40);
            this.GradientBottomColor = Color.FromArgb(0x40, 0x40, 0x40);
        }

        protected override void OnPaint(PaintEventArgs a)
        {
            Graphics g = a.Graphics;
            // Gradient endpoints at the top and at the control height make the blend vertical.
            LinearGradientBrush brush = new LinearGradientBrush(new Point(0, 0), new Point(0, this.Height), this.GradientUpperColor, this.GradientBottomColor);
            g.FillRectangle(brush, this.ClientRectangle);
            // One pixel less on each side because DrawRectangle covers its right and bottom edge
            // pixels, keeping the outline inside the client area.
            Rectangle rect = new Rectangle(0, 0, this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1);
            g.DrawRectangle(new Pen(new SolidBrush(this.BorderColor)), rect);
            SizeF size = g.MeasureString(this.BottomText, this.Font);
            // A 40 by 15 text on a 200 by 100 panel lands at x = 80, y = 80, its bottom 5 pixels
            // above the lower edge.
            float x = (((float) this.Width) / 2f) - (size.Width / 2f);
            float y = (((float) this.Height) - size.Height) - 5f;
            g.DrawString(this.BottomText, this.Font, new SolidBrush(this.ForeColor), new PointF(x, y));
        }

        private Color borderColor;
        private Color gradientUpperColor;
        private Color gradientBottomColor;
        private string bottomText;
        internal static void ApplyPanelStyle(object a) { }
    }
}

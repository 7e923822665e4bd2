using System.Drawing;
using System.Windows.Forms;

namespace Controls
{
    /// <summary>
    /// The arrow part of a menu button: a button with a small downward triangle drawn in its
    /// text colour.
    /// </summary>
    public class PaintedButton : Button
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int x = ClientSize.Width / 2;
            int y = ClientSize.Height / 2;
            Point[] arrow = { new Point(x - 3, y - 1), new Point(x + 4, y - 1), new Point(x, y + 3) };
            using (Brush brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
            {
                e.Graphics.FillPolygon(brush, arrow);
            }
        }
    }
}

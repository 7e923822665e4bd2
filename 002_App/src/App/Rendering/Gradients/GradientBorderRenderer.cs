/*
 * Paints a rounded or square border, optionally filled, around a rectangle that subclasses choose
 * by overriding GetBounds. Draw asks GetBounds for the area, skips empty results, and hands the
 * rest to PaintBorder. PaintBorder grows the area, builds the outline path, fills it, then strokes
 * it. Pen, brush, colors, inflation, corner size and gradient direction are plain settable state
 * read on each draw.
 */
namespace App.Rendering.Gradients
{
    using System.Drawing;

    using System.Drawing.Drawing2D;

    using App.Rendering.Decorations;

    using Platform;

    public class GradientBorderRenderer : DecorationBase
    {
        private Pen borderPen;

        private Size inflateSize;
        private float cornerRadius;

        private Brush fillBrush;

        private Color? startColor;

        private Color? endColor;
        private LinearGradientMode gradientMode;

        public Pen BorderPen()
        {
            return this.borderPen;
        }

        public void SetBorderPen(Pen value)
        {
            this.borderPen = value;
        }

        public Size InflateSize()
        {
            return this.inflateSize;
        }

        public void SetInflateSize(Size value)
        {
            this.inflateSize = value;
        }

        public float CornerRadius()
        {
            return this.cornerRadius;
        }

        public void SetCornerRadius(float value)
        {
            this.cornerRadius = value;
        }

        public Brush FillBrush()
        {
            return this.fillBrush;
        }

        public void SetFillBrush(Brush value)
        {
            this.fillBrush = value;
        }

        public Color? StartColor()
        {
            return this.startColor;
        }

        public void SetStartColor(Color? value)
        {
            this.startColor = value;
        }

        public Color? EndColor()
        {
            return this.endColor;
        }

        public void SetEndColor(Color? value)
        {
            this.endColor = value;
        }

        public LinearGradientMode GradientMode()
        {
            return this.gradientMode;
        }

        public void SetGradientMode(LinearGradientMode value)
        {
            this.gradientMode = value;
        }

        public override void Draw(ObjectListView listView, Graphics graphics, Rectangle area)
        {
            // The base GetBounds returns an empty rectangle, so nothing is painted unless a
            // subclass supplies an area.
            Rectangle bounds = this.GetBounds();

            if (bounds.IsEmpty)
            {
                return;
            }

            this.PaintBorder(graphics, bounds);
        }

        protected virtual Rectangle GetBounds()
        {
            return Rectangle.Empty;
        }

        protected void PaintBorder(Graphics graphics, Rectangle bounds)
        {
            // Inflate grows each side by the size, so Size(2, 2) turns a 100x40 rectangle at (0,
            // 0) into 104x44 at (-2, -2).
            bounds.Inflate(this.InflateSize());
            GraphicsPath path = this.CreateRoundedPath(bounds, this.CornerRadius());

            // With both colors set, a new gradient brush spanning the inflated bounds is built on
            // every call. Whatever FillBrush held before, including a brush passed to
            // SetFillBrush, is disposed first and replaced.
            if (this.StartColor().HasValue && this.EndColor().HasValue)
            {
                if (this.FillBrush() != null)
                {
                    this.FillBrush().Dispose();
                }

                this.SetFillBrush(new LinearGradientBrush(bounds, this.StartColor().Value, this.EndColor().Value, this.GradientMode()));
            }

            // The fill goes before the stroke so the pen outline stays visible on top of it.
            if (this.FillBrush() != null)
            {
                graphics.FillPath(this.FillBrush(), path);
            }

            if (this.BorderPen() != null)
            {
                graphics.DrawPath(this.BorderPen(), path);
            }
        }

        protected GraphicsPath CreateRoundedPath(RectangleF rect, float radius)
        {
            GraphicsPath path = new GraphicsPath();

            // The arc box is radius by radius, so the value acts as the corner circle's diameter.
            // For a 100x40 rect at (0, 0) with radius 10, the boxes sit at (0, 0), (90, 0), (90,
            // 30) and (0, 30), and each corner bends through 5 pixels.
            if (radius > 0f)
            {
                RectangleF arc = new RectangleF(rect.X, rect.Y, radius, radius);
                // The arcs run clockwise from the top-left corner; each move of the box shifts one
                // coordinate to the next corner. CloseFigure then joins the last arc back to the
                // first.
                path.AddArc(arc, 180f, 90f);
                arc.X = rect.Right - radius;
                path.AddArc(arc, 270f, 90f);
                arc.Y = rect.Bottom - radius;
                path.AddArc(arc, 0f, 90f);
                arc.X = rect.Left;
                path.AddArc(arc, 90f, 90f);
                path.CloseFigure();
            }
            else
            {
                // A zero or negative radius gives sharp corners.
                path.AddRectangle(rect);
            }

            return path;
        }
    }
}

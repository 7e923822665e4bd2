using System;
using System.Collections.Generic;
using System.Drawing;
using Highlighting;
using ImageControls;

namespace ImageControls
{
    /// <summary>The direction of ImageProgressBar (its ImageAlignment).</summary>
    public enum ScrollOrientation
    {
        Horizontal,
        Vertical
    }

    /// <summary>The part of the bar a click lands on.</summary>
    public enum ScrollHitArea
    {
        None,
        SmallDecrement,
        LargeDecrement,
        Thumb,
        LargeIncrement,
        SmallIncrement
    }

    /// <summary>How the bar's track and thumb images are drawn.</summary>
    public enum ImageLayoutMode
    {
        Stretch,
        Tile
    }
}

namespace ScrollBarControls
{
    /// <summary>
    /// The model and drawing of ImageProgressBar, the main window's address scroll bar: range,
    /// value, large change, thumb and arrows laid out along the track, the user's clicks and drags
    /// on them, and the map ranges (markers) drawn on the track in their tint.
    /// </summary>
    public class ScrollBar : IDisposable
    {
        public delegate void ScrollRegionHandler(ScrollBar sender, ScrollHitArea area);

        // Blank placeholders for the images the first commit's resources held.
        public static readonly Image DefaultHeadImage = Blank(Color.FromArgb(96, 96, 96));
        public static readonly Image DefaultBodyImage = Blank(Color.FromArgb(128, 128, 128));
        public static readonly Image DefaultTailImage = Blank(Color.FromArgb(96, 96, 96));
        public static readonly Image DefaultMinusImage = Blank(Color.FromArgb(64, 64, 64));
        public static readonly Image DefaultPlusImage = Blank(Color.FromArgb(64, 64, 64));
        public static readonly Image DefaultBackgroundImage = Blank(Color.FromArgb(40, 40, 40));

        private ScrollOrientation orientation;
        private Size trackSize;
        private int minimum;
        private int maximum = 100;
        private int largeChange = 10;
        private int value;
        private Image headImage, bodyImage, tailImage, minusImage, plusImage, backgroundImage;
        private IEnumerable<Highlight> markers = new Highlight[0];
        private ScrollHitArea hover;
        private bool dragging;
        private int dragOffset;

        public event EventHandler Scroll;
        public event EventHandler ValueChanged;
        public event ScrollRegionHandler RegionHit;

        public ScrollBar(ScrollOrientation orientation, bool hoverTracking)
        {
            this.orientation = orientation;
            headImage = DefaultHeadImage;
            bodyImage = DefaultBodyImage;
            tailImage = DefaultTailImage;
            minusImage = DefaultMinusImage;
            plusImage = DefaultPlusImage;
            backgroundImage = DefaultBackgroundImage;
        }

        public Image GetHeadImage() => headImage;
        public void SetHeadImage(Image image) { headImage = image ?? DefaultHeadImage; Changed(); }
        public Image GetBodyImage() => bodyImage;
        public void SetBodyImage(Image image) { bodyImage = image ?? DefaultBodyImage; Changed(); }
        public Image GetTailImage() => tailImage;
        public void SetTailImage(Image image) { tailImage = image ?? DefaultTailImage; Changed(); }
        public Image GetMinusImage() => minusImage;
        public void SetMinusImage(Image image) { minusImage = image ?? DefaultMinusImage; Changed(); }
        public Image GetPlusImage() => plusImage;
        public void SetPlusImage(Image image) { plusImage = image ?? DefaultPlusImage; Changed(); }

        public Image BackgroundImage
        {
            get { return backgroundImage; }
            set { backgroundImage = value ?? DefaultBackgroundImage; Changed(); }
        }

        public ScrollOrientation GetOrientation() => orientation;
        public void SetOrientation(ScrollOrientation value) { orientation = value; Changed(); }

        // Both images are always stretched over their part of the bar.
        public void SetTrackDrawMode(ImageLayoutMode mode) { }
        public void SetThumbDrawMode(ImageLayoutMode mode) { }

        public void SetTrackSize(Size size) { trackSize = size; Changed(); }

        public IEnumerable<Highlight> GetMarkers() => markers;
        public void SetMarkers(IEnumerable<Highlight> value) { markers = value ?? new Highlight[0]; Changed(); }

        public int GetMinimum() => minimum;
        public void SetMinimum(int value) { minimum = value; Value = this.value; Changed(); }
        public int GetMaximum() => maximum;
        public void SetMaximum(int value) { maximum = value; Value = this.value; Changed(); }
        public int GetLargeChange() => largeChange;
        public void SetLargeChange(int value) { largeChange = Math.Max(1, value); Changed(); }

        public int Value
        {
            get { return value; }
            set
            {
                int clamped = Math.Max(minimum, Math.Min(maximum, value));
                if (clamped == this.value)
                    return;
                this.value = clamped;
                Changed();
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void HandleMouseDown(int x, int y)
        {
            ScrollHitArea area = HitTest(x, y);
            if (area == ScrollHitArea.Thumb)
            {
                dragging = true;
                dragOffset = Along(x, y) - ThumbStart();
            }
            RegionHit?.Invoke(this, area);
        }

        public void HandleMouseDrag(int x, int y)
        {
            if (!dragging)
                return;
            int free = TrackLength() - ThumbLength();
            int position = Along(x, y) - dragOffset - ArrowLength();
            int span = Math.Max(0, maximum - largeChange - minimum);
            Value = free <= 0 ? minimum : minimum + (int)((long)Math.Max(0, Math.Min(free, position)) * span / free);
        }

        public void HandleMouseUp(int x, int y)
        {
            dragging = false;
        }

        public void UpdateHoverState(int x, int y)
        {
            ScrollHitArea area = x == 0 && y == 0 ? ScrollHitArea.None : HitTest(x, y);
            if (area == hover)
                return;
            hover = area;
            Changed();
        }

        public void OnPaint(Graphics g)
        {
            Rectangle all = new Rectangle(Point.Empty, trackSize);
            if (all.Width <= 0 || all.Height <= 0)
                return;
            g.DrawImage(backgroundImage, all);
            g.DrawImage(minusImage, Part(0, ArrowLength()));
            g.DrawImage(plusImage, Part(Length() - ArrowLength(), ArrowLength()));

            // Each marker covers its address range scaled onto the track.
            long range = Math.Max(1, maximum - minimum);
            foreach (Highlight marker in markers)
            {
                int from = ArrowLength() + (int)((long)(marker.GetX() - minimum) * TrackLength() / range);
                int to = ArrowLength() + (int)((long)(marker.GetY() - minimum) * TrackLength() / range);
                using (Brush brush = new SolidBrush(marker.GetTint()))
                    g.FillRectangle(brush, Part(from, Math.Max(1, to - from)));
            }

            int start = ThumbStart(), length = ThumbLength(), cap = Math.Min(length / 2, Thickness() / 2);
            g.DrawImage(headImage, Part(start, cap));
            g.DrawImage(bodyImage, Part(start + cap, length - 2 * cap));
            g.DrawImage(tailImage, Part(start + length - cap, cap));
        }

        public void Dispose()
        {
            markers = new Highlight[0];
        }

        private ScrollHitArea HitTest(int x, int y)
        {
            int along = Along(x, y);
            if (along < 0 || along >= Length())
                return ScrollHitArea.None;
            if (along < ArrowLength())
                return ScrollHitArea.SmallDecrement;
            if (along >= Length() - ArrowLength())
                return ScrollHitArea.SmallIncrement;
            if (along < ThumbStart())
                return ScrollHitArea.LargeDecrement;
            if (along >= ThumbStart() + ThumbLength())
                return ScrollHitArea.LargeIncrement;
            return ScrollHitArea.Thumb;
        }

        private int Length() => orientation == ScrollOrientation.Horizontal ? trackSize.Width : trackSize.Height;
        private int Thickness() => orientation == ScrollOrientation.Horizontal ? trackSize.Height : trackSize.Width;
        private int Along(int x, int y) => orientation == ScrollOrientation.Horizontal ? x : y;
        private int ArrowLength() => Math.Min(Thickness(), Length() / 3);
        private int TrackLength() => Math.Max(0, Length() - 2 * ArrowLength());

        private int ThumbLength()
        {
            long range = Math.Max(1, maximum - minimum);
            return (int)Math.Min(TrackLength(), Math.Max(Thickness(), TrackLength() * (long)largeChange / range));
        }

        private int ThumbStart()
        {
            long span = Math.Max(1, maximum - largeChange - minimum);
            long offset = Math.Max(0, Math.Min(span, value - minimum));
            return ArrowLength() + (int)((TrackLength() - ThumbLength()) * offset / span);
        }

        private Rectangle Part(int start, int length)
        {
            return orientation == ScrollOrientation.Horizontal
                ? new Rectangle(start, 0, Math.Max(0, length), trackSize.Height)
                : new Rectangle(0, start, trackSize.Width, Math.Max(0, length));
        }

        private void Changed()
        {
            Scroll?.Invoke(this, EventArgs.Empty);
        }

        private static Image Blank(Color color)
        {
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bitmap))
                g.Clear(color);
            return bitmap;
        }
    }
}

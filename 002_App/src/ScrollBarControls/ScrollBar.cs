using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Highlighting;
using ImageControls;

namespace ScrollBarControls
{
    /// <summary>
    /// The state and drawing of an image scroll bar: the value range, the images of its parts
    /// (the arrow buttons at both ends, the track, the thumb's two ends and middle), highlighted
    /// ranges drawn on the track, and the pointer's clicks and drags over it. The control that
    /// shows it hands on its size, mouse and paint events.
    /// </summary>
    public class ScrollBar : IDisposable
    {
        public delegate void ScrollRegionHandler(ScrollBar sender, ScrollHitArea area);

        /// <summary>
        /// Static and shared by every bar that uses defaults; disposing one breaks them all.
        /// </summary>
        public static readonly Image DefaultMinusImage = Button(false);
        public static readonly Image DefaultPlusImage = Button(true);
        public static readonly Image DefaultBackgroundImage = Fill(16, 16, SystemColors.ControlLight);
        /// <summary>
        /// Extent takes width when horizontal and height when vertical, so these 3×16 ends measure
        /// 3 across a horizontal bar but 16 along a vertical one.
        /// </summary>
        public static readonly Image DefaultHeadImage = Fill(3, 16, SystemColors.ControlDarkDark);
        public static readonly Image DefaultBodyImage = Fill(16, 16, SystemColors.ControlDark);
        public static readonly Image DefaultTailImage = Fill(3, 16, SystemColors.ControlDarkDark);

        private ScrollOrientation orientation;
        private Image minusImage, plusImage, backgroundImage, headImage, bodyImage, tailImage;
        private ImageLayoutMode trackDrawMode, thumbDrawMode;
        private IEnumerable<Highlight> markers = new Highlight[0];
        private Size trackSize;
        /// <summary>
        /// With these defaults the range is 0..100 and the thumb takes a tenth of the track.
        /// </summary>
        private int minimum, maximum = 100, largeChange = 10, value;
        private bool dragging;
        private int dragOffset;
        private ScrollHitArea hoverArea;

        public event EventHandler Scroll;
        public event EventHandler ValueChanged;
        public event ScrollRegionHandler RegionHit;

        public ScrollBar(ScrollOrientation orientation, bool useDefaultImages)
        {
            this.orientation = orientation;
            if (useDefaultImages)
            {
                minusImage = DefaultMinusImage;
                plusImage = DefaultPlusImage;
                backgroundImage = DefaultBackgroundImage;
                headImage = DefaultHeadImage;
                bodyImage = DefaultBodyImage;
                tailImage = DefaultTailImage;
            }
        }

        public IEnumerable<Highlight> GetMarkers() => markers;

        public void SetMarkers(IEnumerable<Highlight> value)
        {
            // Null becomes an empty array, so OnPaint can always enumerate.
            markers = value ?? new Highlight[0];
            Changed();
        }

        public Image GetMinusImage() => minusImage;

        public void SetMinusImage(Image value) => SetImage(ref minusImage, value, DefaultMinusImage);

        public Image GetPlusImage() => plusImage;

        public void SetPlusImage(Image value) => SetImage(ref plusImage, value, DefaultPlusImage);

        public Image BackgroundImage
        {
            get => backgroundImage;
            set => SetImage(ref backgroundImage, value, DefaultBackgroundImage);
        }

        public Image GetHeadImage() => headImage;

        public void SetHeadImage(Image value) => SetImage(ref headImage, value, DefaultHeadImage);

        public Image GetBodyImage() => bodyImage;

        public void SetBodyImage(Image value) => SetImage(ref bodyImage, value, DefaultBodyImage);

        public Image GetTailImage() => tailImage;

        public void SetTailImage(Image value) => SetImage(ref tailImage, value, DefaultTailImage);

        public ScrollOrientation GetOrientation() => orientation;

        public void SetOrientation(ScrollOrientation value)
        {
            orientation = value;
            Changed();
        }

        /// <summary>
        /// The mode setters do not call Changed, so no Scroll event follows.
        /// </summary>
        public void SetTrackDrawMode(ImageLayoutMode mode) => trackDrawMode = mode;

        public void SetThumbDrawMode(ImageLayoutMode mode) => thumbDrawMode = mode;

        public void SetTrackSize(Size size)
        {
            trackSize = size;
            Changed();
        }

        public int GetMinimum() => minimum;

        public void SetMinimum(int value)
        {
            minimum = value;
            // Goes through the setter to clamp the value into the new bounds; ValueChanged fires
            // only if clamping moved it.
            Value = this.value;
            Changed();
        }

        public int GetMaximum() => maximum;

        public void SetMaximum(int value)
        {
            maximum = value;
            Value = this.value;
            Changed();
        }

        public int GetLargeChange() => largeChange;

        public void SetLargeChange(int value)
        {
            // Negative values count as 0.
            largeChange = Math.Max(0, value);
            Changed();
        }

        /// <summary>The value, kept within Minimum and Maximum; a change is announced.</summary>
        public int Value
        {
            get => value;
            set
            {
                // For example, 150 with bounds 0..100 gives 100. If Minimum exceeds Maximum, the
                // result is Minimum.
                int clamped = Math.Max(minimum, Math.Min(maximum, value));
                if (clamped == this.value)
                    return;
                this.value = clamped;
                // Scroll, raised through Changed, comes before ValueChanged.
                Changed();
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>A press on the thumb starts a drag; a press elsewhere reports the part hit.</summary>
        public void HandleMouseDown(int x, int y)
        {
            ScrollHitArea area = HitTest(x, y);
            if (area == ScrollHitArea.Thumb)
            {
                dragging = true;
                // The offset of the press within the thumb, so a drag keeps that point under the
                // pointer instead of snapping the thumb's start to it.
                dragOffset = Along(x, y) - ThumbStart();
            }
            // Raised for every press, including Thumb and None.
            RegionHit?.Invoke(this, area);
        }

        public void HandleMouseUp(int x, int y)
        {
            dragging = false;
        }

        /// <summary>While the thumb is dragged, the value follows the pointer along the track.</summary>
        public void HandleMouseDrag(int x, int y)
        {
            if (!dragging)
                return;
            // The thumb's start moves over free pixels, mapped onto the values from Minimum to
            // ReachableMaximum.
            int free = TrackLength() - ThumbLength();
            int steps = ReachableMaximum() - minimum;
            // With no room or nothing to reach, Value stays put and the division below never sees
            // zero.
            if (free <= 0 || steps <= 0)
                return;
            int start = Along(x, y) - dragOffset - TrackStart();
            // For example, with free 180, steps 90 and start 90, this gives 90*90/180 = 45, so
            // Value is Minimum + 45.
            Value = minimum + (int)Math.Round((double)Math.Max(0, Math.Min(free, start)) * steps / free);
        }

        /// <summary>Notes the part under the pointer.</summary>
        public void UpdateHoverState(int x, int y)
        {
            hoverArea = HitTest(x, y);
        }

        /// <summary>The part of the bar at this point of the control.</summary>
        public ScrollHitArea HitTest(int x, int y)
        {
            // Points outside the control's size hit nothing.
            if (x < 0 || y < 0 || x >= trackSize.Width || y >= trackSize.Height)
                return ScrollHitArea.None;
            // Arrows are checked first, then the track on either side of the thumb.
            int along = Along(x, y);
            if (along < TrackStart())
                return ScrollHitArea.SmallDecrement;
            if (along >= TrackStart() + TrackLength())
                return ScrollHitArea.SmallIncrement;
            if (along < ThumbStart())
                return ScrollHitArea.LargeDecrement;
            if (along >= ThumbStart() + ThumbLength())
                return ScrollHitArea.LargeIncrement;
            return ScrollHitArea.Thumb;
        }

        public void OnPaint(Graphics graphics)
        {
            Draw(graphics, backgroundImage, Part(TrackStart(), TrackLength()), trackDrawMode);
            // Markers need a positive range to be scaled.
            int range = maximum - minimum;
            if (range > 0)
            {
                foreach (Highlight marker in markers)
                {
                    // GetX gives the start and GetY the end. The long cast keeps value × pixels
                    // from overflowing. For example, with range 0..100, a 200-pixel track and
                    // TrackStart 16, a marker at 25..50 spans pixels 66..116.
                    int from = TrackStart() + (int)((long)(marker.GetX() - minimum) * TrackLength() / range);
                    int to = TrackStart() + (int)((long)(marker.GetY() - minimum) * TrackLength() / range);
                    using (Brush brush = new SolidBrush(marker.GetTint()))
                        graphics.FillRectangle(brush, Part(from, Math.Max(1, to - from)));
                }
            }
            int thumb = ThumbStart(), length = ThumbLength();
            int head = Extent(headImage), tail = Extent(tailImage);
            // The thumb is drawn as head, body and tail, and the body gets whatever length the two
            // ends leave.
            Draw(graphics, headImage, Part(thumb, head), thumbDrawMode);
            Draw(graphics, bodyImage, Part(thumb + head, length - head - tail), thumbDrawMode);
            Draw(graphics, tailImage, Part(thumb + length - tail, tail), thumbDrawMode);
            // The arrows are drawn last, stretched, over the track's ends.
            Draw(graphics, minusImage, Part(0, Extent(minusImage)), ImageLayoutMode.Stretch);
            Draw(graphics, plusImage, Part(Length() - Extent(plusImage), Extent(plusImage)), ImageLayoutMode.Stretch);
        }

        public void Dispose()
        {
            // Only clears subscribers; no image is disposed, including the shared defaults.
            Scroll = null;
            ValueChanged = null;
            RegionHit = null;
        }

        private void SetImage(ref Image field, Image value, Image fallback)
        {
            // Null restores the default image rather than leaving none.
            field = value ?? fallback;
            Changed();
        }

        private void Changed()
        {
            // Every state change is reported as Scroll, whether or not Value moved.
            Scroll?.Invoke(this, EventArgs.Empty);
        }

        private bool Horizontal => orientation == ScrollOrientation.Horizontal;

        private int Length() => Horizontal ? trackSize.Width : trackSize.Height;

        private int Along(int x, int y) => Horizontal ? x : y;

        /// <summary>
        /// A missing image takes no space.
        /// </summary>
        private int Extent(Image image) => image == null ? 0 : Horizontal ? image.Width : image.Height;

        private int TrackStart() => Extent(minusImage);

        /// <summary>
        /// Zero, not negative, when the control is shorter than both arrows.
        /// </summary>
        private int TrackLength() => Math.Max(0, Length() - Extent(minusImage) - Extent(plusImage));

        /// <summary>
        /// The highest value the thumb's start can show, never below Minimum. With Maximum 100 and
        /// LargeChange 10 it is 90.
        /// </summary>
        private int ReachableMaximum() => Math.Max(minimum, maximum - largeChange);

        /// <summary>The thumb covers the share of the track that LargeChange is of the range, but no less than its two ends.</summary>
        private int ThumbLength()
        {
            int range = maximum - minimum;
            // For example, a 180-pixel track with range 100 and LargeChange 10 gives 18. A range
            // of zero or less fills the whole track.
            int length = range <= 0 ? TrackLength() : (int)((long)TrackLength() * Math.Min(largeChange, range) / range);
            // Capping at the track wins over the head-plus-tail minimum when the track is short.
            return Math.Min(TrackLength(), Math.Max(length, Extent(headImage) + Extent(tailImage) + 1));
        }

        private int ThumbStart()
        {
            int steps = ReachableMaximum() - minimum;
            int free = TrackLength() - ThumbLength();
            // Values above ReachableMaximum keep the thumb at the far end.
            int position = Math.Max(0, Math.Min(steps, value - minimum));
            // For example, free 162, steps 90 and value 45 put the thumb 81 pixels past
            // TrackStart.
            return TrackStart() + (steps <= 0 ? 0 : (int)((long)free * position / steps));
        }

        private Rectangle Part(int start, int length)
        {
            // Each part spans the full cross-size of the control.
            return Horizontal ? new Rectangle(start, 0, length, trackSize.Height) : new Rectangle(0, start, trackSize.Width, length);
        }

        private static void Draw(Graphics graphics, Image image, Rectangle bounds, ImageLayoutMode mode)
        {
            // A missing image or an area with no width or height draws nothing.
            if (image == null || bounds.Width <= 0 || bounds.Height <= 0)
                return;
            if (mode == ImageLayoutMode.Stretch)
            {
                graphics.DrawImage(image, bounds);
                return;
            }
            using (TextureBrush brush = new TextureBrush(image, WrapMode.Tile))
            {
                // Moves the tile origin to the part's corner, so the pattern starts there and not
                // at the control's origin.
                brush.TranslateTransform(bounds.X, bounds.Y);
                graphics.FillRectangle(brush, bounds);
            }
        }

        private static Image Fill(int width, int height, Color color)
        {
            // The bitmap is returned undisposed and the caller owns it.
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
                graphics.Clear(color);
            return bitmap;
        }

        private static Image Button(bool pointsForward)
        {
            Bitmap bitmap = (Bitmap)Fill(16, 16, SystemColors.Control);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                Point[] arrow = pointsForward
                    ? new[] { new Point(6, 4), new Point(10, 8), new Point(6, 12) }
                    : new[] { new Point(10, 4), new Point(6, 8), new Point(10, 12) };
                graphics.FillPolygon(SystemBrushes.ControlText, arrow);
            }
            return bitmap;
        }
    }
}

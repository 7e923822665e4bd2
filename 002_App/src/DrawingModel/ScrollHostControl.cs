using System;
using System.Drawing;
using System.Windows.Forms;
using Events.Range;

namespace DrawingModel
{
    /// <summary>
    /// A panel that scrolls by rows and columns instead of pixels: the scroll position is the
    /// number of scrollable columns (X) and rows (Y) scrolled out of view, and the subclass says
    /// how far each can go for a given view size.
    /// </summary>
    public abstract class ScrollHostControl : Panel
    {
        private readonly HScrollBar horizontal;
        private readonly VScrollBar vertical;
        private int layoutSuspendCount;
        private int rowPage = 1;
        private int columnPage = 1;
        private bool lockScroll;

        protected ScrollHostControl()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.Selectable | ControlStyles.ResizeRedraw, true);
            horizontal = new HScrollBar { Visible = false, Minimum = 0, Maximum = 0, SmallChange = 1, LargeChange = 1, TabStop = false };
            vertical = new VScrollBar { Visible = false, Minimum = 0, Maximum = 0, SmallChange = 1, LargeChange = 1, TabStop = false };
            horizontal.Scroll += OnHorizontalScroll;
            vertical.Scroll += OnVerticalScroll;
            horizontal.ValueChanged += (sender, e) => OnHScrollPositionChanged(new RangeEventArgs(0, horizontal.Value));
            vertical.ValueChanged += (sender, e) => OnVScrollPositionChanged(new RangeEventArgs(0, vertical.Value));
            SuspendLayout();
            Controls.Add(horizontal);
            Controls.Add(vertical);
            ResumeLayout(false);
        }

        /// <summary>
        /// Scrollable columns (X) and rows (Y) scrolled out of view.
        /// </summary>
        public Point ScrollPosition
        {
            get { return new Point(horizontal.Value, vertical.Value); }
            set
            {
                horizontal.Value = Clamp(value.X, MaximumValue(horizontal));
                vertical.Value = Clamp(value.Y, MaximumValue(vertical));
            }
        }

        public Point ScrollOffset => ScrollPosition;

        /// <summary>
        /// Keeps the view at the first rows and columns, with no scroll bars.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool LockScroll
        {
            get { return lockScroll; }
            set
            {
                lockScroll = value;
                UpdateScrollBars();
            }
        }

        /// <summary>
        /// The client area less the scroll bars shown.
        /// </summary>
        public Rectangle GetViewRectangle()
        {
            int width = ClientSize.Width - (vertical.Visible ? vertical.Width : 0);
            int height = ClientSize.Height - (horizontal.Visible ? horizontal.Height : 0);
            return new Rectangle(0, 0, Math.Max(0, width), Math.Max(0, height));
        }

        public Rectangle GetViewBounds() => GetViewRectangle();

        public Rectangle GetViewportRectangle() => GetViewRectangle();

        public Rectangle GetVisibleBounds() => GetViewRectangle();

        public Rectangle GetScrollableViewport() => GetViewRectangle();

        public Rectangle GetScrollArea() => GetViewRectangle();

        public Rectangle GetVisibleArea() => GetViewRectangle();

        /// <summary>
        /// How many rows must scroll away for the last ones to fit in the height; 0 when all fit.
        /// </summary>
        protected abstract int GetScrollRows(int height);

        protected abstract int GetScrollColumns(int width);

        /// <summary>
        /// The rows that never scroll.
        /// </summary>
        protected virtual int GetActualFixedRows() => 0;

        public virtual void CustomScrollPageDown()
        {
            ScrollRows(vertical.Value + vertical.LargeChange);
        }

        public virtual void CustomScrollPageUp()
        {
            ScrollRows(vertical.Value - vertical.LargeChange);
        }

        protected virtual int GetTopRowPositionForLargeIncr() => -1;

        protected virtual int GetTopRowPositionForLargeDecr() => -1;

        protected virtual void OnHScrollPositionChanged(RangeEventArgs e)
        {
            Invalidate();
        }

        protected virtual void OnVScrollPositionChanged(RangeEventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Scrolls vertically to the given position.
        /// </summary>
        protected void ScrollRows(int position)
        {
            vertical.Value = Clamp(position, MaximumValue(vertical));
        }

        protected void ScrollByRows(int position)
        {
            ScrollRows(position);
        }

        protected void ScrollColumns(int position)
        {
            horizontal.Value = Clamp(position, MaximumValue(horizontal));
        }

        /// <summary>
        /// Holds back the scroll bar update until the matching ResumeScrollBars.
        /// </summary>
        public void SuspendScrollBars()
        {
            layoutSuspendCount++;
        }

        public void ResumeScrollBars(bool update)
        {
            if (layoutSuspendCount > 0)
            {
                layoutSuspendCount--;
            }
            if (update && layoutSuspendCount == 0)
            {
                UpdateScrollBars();
            }
        }

        /// <summary>
        /// Sets the rows and columns a page scroll moves and updates the scroll bars.
        /// </summary>
        public void SetPageSize(int rows, int columns)
        {
            rowPage = Math.Max(1, rows);
            columnPage = Math.Max(1, columns);
            UpdateScrollBars();
        }

        /// <summary>
        /// Shows each scroll bar only when something is left to scroll; a bar shown takes room from
        /// the other direction, so both are worked out twice.
        /// </summary>
        protected void UpdateScrollBars()
        {
            if (layoutSuspendCount > 0)
            {
                return;
            }
            int width = ClientSize.Width;
            int height = ClientSize.Height;
            int rows = GetScrollRows(height);
            int columns = GetScrollColumns(width);
            if (lockScroll)
            {
                rows = 0;
                columns = 0;
            }
            bool showVertical = rows > 0;
            bool showHorizontal = columns > 0;
            if (showVertical)
            {
                columns = lockScroll ? 0 : GetScrollColumns(width - vertical.Width);
                showHorizontal = columns > 0;
            }
            if (showHorizontal)
            {
                rows = GetScrollRows(height - horizontal.Height);
                showVertical = rows > 0;
                if (showVertical)
                {
                    columns = GetScrollColumns(width - vertical.Width);
                }
            }
            Configure(vertical, showVertical, Math.Max(0, rows), rowPage);
            Configure(horizontal, showHorizontal, Math.Max(0, columns), columnPage);
            vertical.SetBounds(Math.Max(0, width - vertical.Width), 0, vertical.Width, Math.Max(0, height - (showHorizontal ? horizontal.Height : 0)));
            horizontal.SetBounds(0, Math.Max(0, height - horizontal.Height), Math.Max(0, width - (showVertical ? vertical.Width : 0)), horizontal.Height);
            Invalidate();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            UpdateScrollBars();
        }

        private static void Configure(ScrollBar bar, bool show, int maximum, int page)
        {
            int value = Math.Min(bar.Value, show ? maximum : 0);
            bar.Minimum = 0;
            bar.LargeChange = page;
            bar.Maximum = maximum + page - 1;
            bar.Value = value;
            bar.Visible = show;
        }

        private static int MaximumValue(ScrollBar bar)
        {
            return Math.Max(0, bar.Maximum - bar.LargeChange + 1);
        }

        private static int Clamp(int value, int maximum)
        {
            return Math.Max(0, Math.Min(value, maximum));
        }

        private void OnVerticalScroll(object sender, ScrollEventArgs e)
        {
            int top = -1;
            if (e.Type == ScrollEventType.LargeIncrement)
            {
                top = GetTopRowPositionForLargeIncr();
            }
            else if (e.Type == ScrollEventType.LargeDecrement)
            {
                top = GetTopRowPositionForLargeDecr();
            }
            if (top >= 0)
            {
                e.NewValue = Clamp(top - GetActualFixedRows(), MaximumValue(vertical));
            }
        }

        private void OnHorizontalScroll(object sender, ScrollEventArgs e)
        {
        }
    }
}

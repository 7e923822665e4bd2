/*
 * A Windows Forms control that keeps its images, range, value, orientation and highlight markers
 * in a ScrollBarControls.ScrollBar created by the constructor, and passes mouse input and painting
 * through to it. When the bar reports a region hit, the control works out the new Value itself,
 * clamped to the minimum and to the maximum less LargeChange2. The invalidated flag records a
 * pending repaint, so the drag and value-change handlers can force a synchronous Update. A value
 * change in the inner bar is raised again as this control's ValueChanged. Every accessor goes
 * through GetState, so the bar must be in place before any of them runs.
 */
using Highlighting;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ImageControls
{
    [System.ComponentModel.DefaultEvent("ValueChanged")]
    public partial class ImageProgressBar : System.Windows.Forms.Control
    {
        /// <summary>
        /// True from OnInvalidated until the next OnPaint, meaning a repaint is queued but not yet
        /// done.
        /// </summary>
        private bool invalidated;

        /// <summary>
        /// Last client-space cursor point passed to HandleMouseDrag, so repeated move messages at
        /// the same spot are ignored.
        /// </summary>
        private System.Drawing.Point lastMousePosition;

        /// <summary>
        /// Holds nearly all of the control's data; each public property below reads or writes it.
        /// </summary>
        private ScrollBarControls.ScrollBar state;

        /// <summary>
        /// Kept here rather than in the bar, because the control does the small-step arithmetic
        /// itself in OnRegionHit. The constructor sets it to 1.
        /// </summary>
        private int smallChange;

        /// <summary>
        /// The empty delegate means the field is never null, so OnScrollBarValueChanged can invoke
        /// it without a check.
        /// </summary>
        public event System.EventHandler ValueChanged = delegate { };

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<Highlight> GetItems()
        {
            // Highlight markers are stored on the bar and drawn by it.
            return this.GetState().GetMarkers();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetItems(IEnumerable<Highlight> value)
        {
            this.GetState().SetMarkers(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ScrollBarControls.ScrollBar GetState()
        {
            return this.state;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetState(ScrollBarControls.ScrollBar value)
        {
            this.state = value;
        }

        [System.ComponentModel.Category("Look and feel")]
        public System.Drawing.Image DisabledImage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.GetState().GetHeadImage();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.GetState().SetHeadImage(value);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ShouldSerializeDisabledImage()
        {
            // Windows Forms designers call ShouldSerialize methods by naming convention, so the
            // image is written to designer code only when it differs from the bar's default head
            // image.
            return this.DisabledImage != ScrollBarControls.ScrollBar.DefaultHeadImage;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetDisabledImage()
        {
            // Designers call this by the ResetDisabledImage naming convention. It assigns null,
            // and the bar's setter decides what null becomes.
            this.DisabledImage = null;
        }

        [System.ComponentModel.Category("Look and feel")]
        public System.Drawing.Image HoverImage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.GetState().GetBodyImage();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.GetState().SetBodyImage(value);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ShouldSerializeHoverImage()
        {
            // Same designer rule as DisabledImage, compared against the bar's default body image.
            return this.HoverImage != ScrollBarControls.ScrollBar.DefaultBodyImage;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetHoverImage()
        {
            this.HoverImage = null;
        }

        [System.ComponentModel.Category("Look and feel")]
        public System.Drawing.Image PressedImage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.GetState().GetTailImage();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.GetState().SetTailImage(value);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ShouldSerializePressedImage()
        {
            // Same designer rule, compared against the bar's default tail image.
            return this.PressedImage != ScrollBarControls.ScrollBar.DefaultTailImage;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetPressedImage()
        {
            this.PressedImage = null;
        }

        [System.ComponentModel.Category("Look and feel")]
        public System.Drawing.Image BaseImage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.GetState().BackgroundImage;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.GetState().BackgroundImage = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ShouldSerializeBaseImage()
        {
            // Same designer rule, compared against the bar's default background image.
            return this.BaseImage != ScrollBarControls.ScrollBar.DefaultBackgroundImage;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetBaseImage()
        {
            this.BaseImage = null;
        }

        [System.ComponentModel.Category("Look and feel")]
        public System.Drawing.Image FillImage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.GetState().GetPlusImage();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.GetState().SetPlusImage(value);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ShouldSerializeFillImage()
        {
            // Same designer rule, compared against the bar's default plus image.
            return this.FillImage != ScrollBarControls.ScrollBar.DefaultPlusImage;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetFillImage()
        {
            this.FillImage = null;
        }

        [System.ComponentModel.Category("Look and feel")]
        public System.Drawing.Image TrackImage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.GetState().GetMinusImage();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.GetState().SetMinusImage(value);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ShouldSerializeTrackImage()
        {
            // Same designer rule, compared against the bar's default minus image.
            return this.TrackImage != ScrollBarControls.ScrollBar.DefaultMinusImage;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetTrackImage()
        {
            this.TrackImage = null;
        }

        [System.ComponentModel.DefaultValue(ScrollOrientation.Horizontal)]
        [System.ComponentModel.Category("Look and feel")]
        public ScrollOrientation ImageAlignment
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // OnResize reads this to decide whether to lock the control's height or its width.
                return this.GetState().GetOrientation();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.GetState().SetOrientation(value);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Minimum2()
        {
            return this.GetState().GetMinimum();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetMinimum(int value)
        {
            this.GetState().SetMinimum(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Maximum2()
        {
            return this.GetState().GetMaximum();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetMaximum(int value)
        {
            this.GetState().SetMaximum(value);
        }

        public int Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The bar holds the value. OnRegionHit writes back through this setter, and a
                // change there reaches ValueChanged through OnScrollBarValueChanged.
                return this.GetState().Value;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.GetState().Value = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int LargeChange2()
        {
            return this.GetState().GetLargeChange();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetLargeChange(int value)
        {
            this.GetState().SetLargeChange(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SmallChange2()
        {
            // Used only in OnRegionHit for the SmallDecrement and SmallIncrement steps.
            return this.smallChange;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetSmallChange(int value)
        {
            this.smallChange = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // The bar receives client coordinates and does its own hit-testing, and may raise
            // RegionHit from here.
            this.GetState().HandleMouseDown(e.X, e.Y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            this.GetState().HandleMouseUp(e.X, e.Y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Only a drag with the left button held is passed on. Plain hover movement is not
            // forwarded.
            if (e.Button == MouseButtons.Left)
            {
                // Reads the live cursor position instead of e.X and e.Y, so the bar gets the most
                // recent point even if move messages fall behind.
                System.Drawing.Point point = base.PointToClient(Cursor.Position);
                if (point != this.lastMousePosition)
                {
                    this.lastMousePosition = point;
                    this.GetState().HandleMouseDrag(point.X, point.Y);
                    // If the drag queued a repaint, Update paints it at once so the thumb keeps up
                    // with the cursor.
                    if (this.invalidated)
                    {
                        this.Update();
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            // Passes (0, 0) as the point used once the cursor has left the control.
            this.GetState().UpdateHoverState(0, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnPaint(PaintEventArgs e)
        {
            // The flag is cleared before drawing, so an invalidation during the bar's paint sets
            // it again.
            this.invalidated = false;
            this.GetState().OnPaint(e.Graphics);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnResize(System.EventArgs e)
        {
            // The bar gets the new client size before the cross-axis size is locked below.
            this.GetState().SetTrackSize(this.ClientSize);
            // In a horizontal layout the height is forced to match FillImage's height. Setting
            // Height raises Resize again, and on that second pass the sizes match, so the
            // recursion stops after one level.
            if (this.ImageAlignment == ScrollOrientation.Horizontal && this.Height != this.FillImage.Height)
            {
                this.Height = this.FillImage.Height;
            }

            // In a vertical layout the same is done for width.
            if (this.ImageAlignment == ScrollOrientation.Vertical && this.Width != this.FillImage.Width)
            {
                this.Width = this.FillImage.Width;
            }

            // Repaints synchronously so the stretched images match the new size straight away.
            this.Invalidate();
            this.Update();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ImageProgressBar()
        {
            this.lastMousePosition = default(System.Drawing.Point);
            InitializeControl(this);
            this.SetSmallChange(1);
            // Opaque skips the background erase and AllPaintingInWmPaint keeps all drawing in the
            // paint message, so OnPaint must cover the whole client area.
            this.SetStyle(ControlStyles.Opaque | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
            // Horizontal matches the DefaultValue declared on ImageAlignment.
            ScrollBarControls.ScrollBar scrollBar = new ScrollBarControls.ScrollBar(ScrollOrientation.Horizontal, true);
            // Stretch makes the track and thumb images scale to the control's size.
            scrollBar.SetTrackDrawMode(ImageLayoutMode.Stretch);
            scrollBar.SetThumbDrawMode(ImageLayoutMode.Stretch);
            scrollBar.SetTrackSize(ClientSize);
            // The bar must be stored before the subscriptions below, because each of them goes
            // through GetState.
            this.SetState(scrollBar);
            this.GetState().Scroll += new System.EventHandler(OnScrollBarScroll);
            this.GetState().RegionHit += new ScrollBarControls.ScrollBar.ScrollRegionHandler(OnRegionHit);
            this.GetState().ValueChanged += new System.EventHandler(OnScrollBarValueChanged);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnRegionHit(ScrollBarControls.ScrollBar sender, ScrollHitArea area)
        {
            // The upper clamp is Maximum2 less LargeChange2, so the value stops one large step
            // short of the maximum. For example, with range 0..100, LargeChange2 10 and Value 85,
            // a LargeIncrement gives 95. That is above 90, so Value becomes 90.
            int maximum = this.Maximum2() - this.LargeChange2();
            switch (area)
            {
                case ScrollHitArea.SmallDecrement:
                    {
                        // Clamped at Minimum2. For example, with Value 0 and SmallChange2 1, the
                        // step gives -1, which is below 0, so Value stays at 0.
                        this.Value = ((this.Value - this.SmallChange2() < this.Minimum2()) ? this.Minimum2() : (this.Value - this.SmallChange2()));
                        return;
                    }

                case ScrollHitArea.LargeDecrement:
                    {
                        this.Value = ((this.Value - this.LargeChange2() < this.Minimum2()) ? this.Minimum2() : (this.Value - this.LargeChange2()));
                        return;
                    }

                case ScrollHitArea.LargeIncrement:
                    {
                        this.Value = ((this.Value + this.LargeChange2() > maximum) ? maximum : (this.Value + this.LargeChange2()));
                        return;
                    }

                case ScrollHitArea.SmallIncrement:
                    {
                        this.Value = ((this.Value + this.SmallChange2() > maximum) ? maximum : (this.Value + this.SmallChange2()));
                        return;
                    }

                // A click on the thumb or outside any region does not step the value here.
                case ScrollHitArea.None:
                case ScrollHitArea.Thumb:
                    {
                        return;
                    }
            }

            // Reached only for an area value not handled above.
            throw new System.ArgumentOutOfRangeException(Localization3.StringTable.GetFormatName(51590));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The Scroll subscription is removed before the bar is disposed.
            this.GetState().Scroll -= new System.EventHandler(OnScrollBarScroll);
            this.GetState().Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnScrollBarScroll(object sender, System.EventArgs e)
        {
            // A scroll only queues a repaint. OnMouseMove or OnScrollBarValueChanged flushes it
            // with Update.
            this.Invalidate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            // Marks a repaint as pending until OnPaint clears the flag.
            this.invalidated = true;
            base.OnInvalidated(e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnScrollBarValueChanged(object sender, System.EventArgs e)
        {
            // Any pending repaint is flushed first, so handlers of ValueChanged see the control
            // already drawn at the new value.
            if (this.invalidated)
            {
                this.Update();
            }

            // Raised with this control as the sender, not the inner bar.
            this.ValueChanged(this, new System.EventArgs());
        }
        internal static void InitializeControl(object a) { }
    }
}

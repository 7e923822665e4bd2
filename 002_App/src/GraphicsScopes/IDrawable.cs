using System;
using System.Drawing;
using App.Collections2;
using Drawing.Anchoring;
using Layout2;
using Measuring;
using Rendering;

namespace GraphicsScopes
{
    /// <summary>
    /// Base of the drawing elements: places the content inside the given bounds through AnchorArea
    /// (null fills the bounds), measures it within a minimum and a maximum size, and hands the
    /// actual painting and content measuring to the subclass.
    /// </summary>
    [Serializable]
    public abstract class IDrawable : CellValue, ICloneable
    {
        private Margin anchorArea;

        protected IDrawable()
        {
        }

        protected IDrawable(IDrawable other)
        {
            // Clones the anchor area, so the copy and the original never share one Margin.
            anchorArea = other.anchorArea == null ? null : (Margin)other.anchorArea.Clone();
        }

        public Margin AnchorArea
        {
            get { return anchorArea; }
            set { anchorArea = value; }
        }

        public virtual RectangleF GetDrawingArea(MeasureContext context, RectangleF bounds)
        {
            // Unanchored content fills the bounds, and OnMeasureContent is not called.
            if (anchorArea == null)
            {
                return bounds;
            }
            return Margin.ArrangeInside(bounds, OnMeasureContent(context, bounds.Size), anchorArea);
        }

        public virtual SizeF Measure(MeasureContext context, SizeF minimumSize, SizeF maximumSize)
        {
            // Content is measured against maximumSize, then passed with both limits to ClampSize.
            return GraphicsHelpers.ClampSize(OnMeasureContent(context, maximumSize), minimumSize, maximumSize);
        }

        public void Draw(GraphicsScope scope, RectangleF bounds)
        {
            RectangleF drawn;
            // drawn is discarded; use the out overload to learn where the content went.
            Draw(scope, bounds, out drawn);
        }

        public virtual void Draw(GraphicsScope scope, RectangleF bounds, out RectangleF drawnBounds)
        {
            drawnBounds = bounds;
            // A MeasureContext is created only when anchored, and it is disposed before OnDraw
            // runs.
            if (anchorArea != null)
            {
                using (MeasureContext context = new MeasureContext(scope))
                {
                    drawnBounds = GetDrawingArea(context, bounds);
                }
            }
            OnDraw(scope, drawnBounds);
        }

        public virtual CloneableList GetElementsAtPoint(MeasureContext context, RectangleF bounds, PointF point)
        {
            CloneableList elements = new CloneableList();
            // Returns a new list each call: empty when the point lies outside the drawing area,
            // else holding this element alone.
            if (GetDrawingArea(context, bounds).Contains(point))
            {
                elements.Add(this);
            }
            return elements;
        }

        protected abstract void OnDraw(GraphicsScope scope, RectangleF bounds);

        protected abstract SizeF OnMeasureContent(MeasureContext context, SizeF maximumSize);

        public abstract object Clone();
    }
}

using System;
using System.Drawing;
using GraphicsScopes;
using Measuring;

namespace BackgroundLayout2
{
    /// <summary>
    /// A drawing element that paints a background: by default it leaves the content area equal
    /// to the bounds and adds nothing to the content's size; subclasses paint and inset.
    /// </summary>
    [Serializable]
    public abstract class BackgroundLayout : IDrawable, ILayoutElement
    {
        protected BackgroundLayout()
        {
        }

        protected BackgroundLayout(BackgroundLayout other) : base(other)
        {
        }

        public virtual RectangleF GetBackgroundContentRectangle(MeasureContext context, RectangleF bounds)
        {
            return bounds;
        }

        public virtual SizeF GetBackgroundExtent(MeasureContext context, SizeF size)
        {
            return size;
        }

        protected override void OnDraw(GraphicsScope scope, RectangleF bounds)
        {
        }

        protected override SizeF OnMeasureContent(MeasureContext context, SizeF maximumSize)
        {
            return GetBackgroundExtent(context, SizeF.Empty);
        }
    }
}

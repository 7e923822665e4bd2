using System;
using System.Collections.Generic;
using System.Drawing;
using Drawing.Anchoring;
using Drawing.Elements;
using GraphicsScopes;
using Measuring;

namespace Ui.Geometry
{
    /// <summary>
    /// A drawing element made of other elements: it paints its background element, its border and
    /// then its elements inside the border and padding, either all over the same area (Covering)
    /// or one beside the other (Align).
    /// </summary>
    [Serializable]
    public abstract class ComponentBase : IDrawable
    {
        private BorderStyle2 border;
        private Margins padding;
        private CellValue background;
        private CellMargin drawMode;

        protected ComponentBase()
        {
        }

        protected ComponentBase(ComponentBase other) : base(other)
        {
            // The border and background are cloned, so changing one copy's leaves the other's
            // alone. padding is assigned as is.
            border = other.border == null ? null : (BorderStyle2)other.border.Clone();
            padding = other.padding;
            background = other.background == null ? null : (CellValue)other.background.Clone();
            drawMode = other.drawMode;
        }

        public BorderStyle2 GetPrimaryValue() => border;

        public void SetPrimaryValue(BorderStyle2 value) => border = value;

        public Margins GetSecondaryValue() => padding;

        public void SetSecondaryValue(Margins value) => padding = value;

        public CellValue GetElementValue() => background;

        public void SetElementValue(CellValue value) => background = value;

        public CellMargin GetFooterValue() => drawMode;

        public void SetFooterValue(CellMargin value) => drawMode = value;

        /// <summary>
        /// The elements drawn inside the border, in drawing order.
        /// </summary>
        protected abstract IEnumerable<CellValue> GetElements();

        /// <summary>
        /// The area inside the border and the padding.
        /// </summary>
        public RectangleF GetContentRectangle(RectangleF bounds)
        {
            if (border != null)
            {
                bounds = border.GetContentRectangle(bounds);
            }
            // The border is removed first, then the padding inside it. This mirrors GetExtent.
            return padding.ShrinkRectangle(bounds);
        }

        protected override void OnDraw(GraphicsScope scope, RectangleF bounds)
        {
            if (background != null)
            {
                // The background fills the whole bounds, under the border and the elements.
                background.Draw(scope, bounds);
            }
            RectangleF content = GetContentRectangle(bounds);
            IEnumerable<CellValue> elements = GetElements();
            if (elements != null)
            {
                foreach (CellValue element in elements)
                {
                    // Null elements are skipped, and once the content area has no width or height,
                    // the remaining elements are skipped too.
                    if (element == null || content.Width <= 0 || content.Height <= 0)
                    {
                        continue;
                    }
                    RectangleF drawn;
                    element.Draw(scope, content, out drawn);
                    // Example: content X=0 W=100. An element drawn at X=0 W=30 leaves X=30 W=70.
                    // One drawn at X=70 W=30 leaves X=0 W=70. One drawn in the middle, or across
                    // the full width, leaves the area unchanged.
                    if (drawMode == CellMargin.Align && drawn.Width > 0 && drawn.Width < content.Width)
                    {
                        // The next element takes what is left beside this one.
                        if (drawn.X <= content.X)
                        {
                            content = new RectangleF(drawn.Right, content.Y, content.Right - drawn.Right, content.Height);
                        }
                        else if (drawn.Right >= content.Right)
                        {
                            content = new RectangleF(content.X, content.Y, drawn.X - content.X, content.Height);
                        }
                    }
                }
            }
            if (border != null)
            {
                // The border is drawn last, over the background and the elements.
                border.Draw(scope, bounds);
            }
        }

        protected override SizeF OnMeasureContent(MeasureContext context, SizeF maximumSize)
        {
            SizeF outer = GetExtent(SizeF.Empty);
            // Example: a maximum of 200x100 with border and padding 10x6 leaves 190x94, floored at
            // 0. An empty maximum is passed on as empty.
            SizeF available = maximumSize == SizeF.Empty ? SizeF.Empty : new SizeF(Math.Max(0, maximumSize.Width - outer.Width), Math.Max(0, maximumSize.Height - outer.Height));
            SizeF content = SizeF.Empty;
            IEnumerable<CellValue> elements = GetElements();
            if (elements != null)
            {
                foreach (CellValue element in elements)
                {
                    if (element == null)
                    {
                        continue;
                    }
                    SizeF size = element.Measure(context, SizeF.Empty, available);
                    if (drawMode == CellMargin.Align)
                    {
                        // Example: elements of 30x10 and 40x20 give 70x20 when aligned and 40x20
                        // when covering.
                        content = new SizeF(content.Width + size.Width, Math.Max(content.Height, size.Height));
                    }
                    else
                    {
                        content = new SizeF(Math.Max(content.Width, size.Width), Math.Max(content.Height, size.Height));
                    }
                }
            }
            return GetExtent(content);
        }

        private SizeF GetExtent(SizeF content)
        {
            SizeF size = padding.ExpandSize(content);
            // Padding is added first, then the border around it.
            return border == null ? size : border.GetExtent(size);
        }
    }

    /// <summary>
    /// How a container lays out its elements: all over the same area, or one beside the other.
    /// </summary>
    public enum CellMargin
    {
        /// <summary>
        /// Covering is zero, so it is the default drawMode.
        /// </summary>
        Covering,
        Align,
    }
}

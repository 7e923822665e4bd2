/*
 * Draws and measures a button background with the Windows visual-style header-item renderer, and
 * hands the same work to a fallback object when visual styles are off or the element is undefined.
 * Each of the draw, content-rectangle and extent members makes that check again, resolves the
 * element from the current Style and creates a fresh renderer. Setting Style also updates the
 * fallback, so both paths reflect one state.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using BackgroundLayout2;
using GraphicsScopes;
using GraphicsScopes;
using Measuring;
using Rendering.Core;
using Styling3;

namespace VisualStyleButtons
{
    /// <summary>
    /// Button background which uses the current style's visual renderers to draw
    /// itself and falls back to another background without visual styles.
    /// </summary>
    [Serializable]
    public partial class VisualStyleButtonBackground : RenderElementBase
    {
        /// <summary>
        /// The draw, measure and style members cast this to different types, so the object must be
        /// each of them or that cast throws InvalidCastException.
        /// </summary>
        private object _fallback;

        public override object Clone()
        {
            return new VisualStyleButtonBackground(this);
        }

        public override ButtonStyle Style
        {
            get { return base.Style; }
            set
            {
                // Forwarding keeps the fallback in step, so falling back mid-use still shows the
                // current state.
                base.Style = value;

                ((ContentElement)_fallback).Style = value;
            }
        }

        /// <summary>
        /// HotTracking maps to Hot, Pressed to Pressed, and any other style to Normal.
        /// </summary>
        protected System.Windows.Forms.VisualStyles.VisualStyleElement ResolveElement()
        {
            System.Windows.Forms.VisualStyles.VisualStyleElement retVal;

            if (Style == ButtonStyle.HotTracking)
            {
                retVal = System.Windows.Forms.VisualStyles.VisualStyleElement.Header.Item.Hot;
            }
            else if (Style == ButtonStyle.Pressed)
            {
                retVal = System.Windows.Forms.VisualStyles.VisualStyleElement.Header.Item.Pressed;
            }
            else
            {
                retVal = System.Windows.Forms.VisualStyles.VisualStyleElement.Header.Item.Normal;
            }

            return retVal;
        }

        protected System.Windows.Forms.VisualStyles.VisualStyleRenderer CreateRenderer(System.Windows.Forms.VisualStyles.VisualStyleElement currentStyle)
        {
            // A new renderer is made per call; nothing is cached between calls.
            return new System.Windows.Forms.VisualStyles.VisualStyleRenderer(currentStyle);
        }

        protected override void OnDraw(GraphicsScope g, RectangleF rect)
        {
            // Base draws first, so the background below paints over it.
            base.OnDraw(g, rect);

            if (Application.RenderWithVisualStyles && System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsElementDefined(this.ResolveElement()))
            {
                // Rectangle.Round rounds each field, e.g. (1.4, 2.6, 99.7, 20.2) becomes (1, 3,
                // 100, 20).
                CreateRenderer(this.ResolveElement()).DrawBackground((IDeviceContext)g.Graphics(), Rectangle.Round(rect));
            }
            else
            {
                ((IDrawable)_fallback).Draw(g, rect);
            }
        }

        public override RectangleF GetBackgroundContentRectangle(MeasureContext area, RectangleF bounds)
        {
            // Base narrows the bounds first; the renderer or fallback then narrows that result.
            bounds = base.GetBackgroundContentRectangle(area, bounds);

            if (Application.RenderWithVisualStyles && System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsElementDefined(this.ResolveElement()))
            {
                // The renderer works in whole pixels, so the returned content rectangle has no
                // fractional parts.
                return (RectangleF)CreateRenderer(this.ResolveElement()).GetBackgroundContentRectangle((IDeviceContext)area.GetGraphics(), Rectangle.Round(bounds));
            }
            else
            {
                return ((BackgroundLayout)_fallback).GetBackgroundContentRectangle(area, bounds);
            }

        }

        public override SizeF GetBackgroundExtent(MeasureContext area, SizeF boundingSize)
        {
            if (!Application.RenderWithVisualStyles || !System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsElementDefined(this.ResolveElement()))
            {
                boundingSize = ((BackgroundLayout)_fallback).GetBackgroundExtent(area, boundingSize);
            }
            else
            {
                // Size.Ceiling rounds up, e.g. 40.2×18.9 gives a 41×19 test rectangle at the
                // origin.
                Rectangle test = new Rectangle(new Point(0, 0), Size.Ceiling(boundingSize));

                Rectangle rect = CreateRenderer(this.ResolveElement()).GetBackgroundExtent((IDeviceContext)area.GetGraphics(), test);
                // Only the size is kept; the extent's position is discarded.
                boundingSize = rect.Size;
            }

            // Base applies its own adjustment after either path.
            return base.GetBackgroundExtent(area, boundingSize);
        }
        public VisualStyleButtonBackground()
        {
            _fallback = new global::Ui.Controls.StyledBackgroundPanel();
        }

        public VisualStyleButtonBackground(VisualStyleButtonBackground other) : base(other)
        {
            // A CellValue fallback is cloned; any other fallback is shared by both instances.
            _fallback = other._fallback is global::Drawing.Anchoring.CellValue ? ((System.ICloneable)other._fallback).Clone() : other._fallback;

        }
    }
}

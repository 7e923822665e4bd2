/*
 * Wraps an inner visual element, stored untyped and cast to whatever role each member needs,
 * inside the styled shape it derives from. Style, back color and the two extra settings are pushed
 * to or read from the inner element. Drawing paints the base first and the inner element over it
 * in the same rectangle. Layout nests the inner element inside the base: content space shrinks
 * outer then inner, and required size grows inner then outer.
 */
using System;
using System.Drawing;
using Styling3;
using Shapes2;
using Ui.Controls;
using App.Borders;
using GraphicsScopes;
using Measuring;
using BackgroundLayout2;

namespace Painting2
{
    [global::System.Serializable()]
    public class PaintedElement : StyledShape
    {
        /// <summary>
        /// Cast to ContentElement, StyledBackgroundPanel, BackgroundLayout or IDrawable depending
        /// on the member, so the stored object must support each role that is used.
        /// </summary>
        private object mVisualElement;

        #region ICloneable Members

        public override object Clone()
        {
            return new PaintedElement(this);
        }

        public override ButtonStyle Style
        {
            get
            {
                return base.Style;
            }
            set
            {
                // The base and the inner element get the same style so they render alike; the
                // getter reads only the base value.
                base.Style = value;
                ((ContentElement)mVisualElement).Style = value;
            }
        }
        #endregion

        #region Style properties
        public Color BackColor
        {
            get
            {
                return ((StyledBackgroundPanel)mVisualElement).BackColor;
            }
            set
            {
                ((StyledBackgroundPanel)mVisualElement).BackColor = value;
            }
        }

        #endregion

        #region Style addiotional properties

        public BrushInfo GetBorder()
        {
            // Reads the inner panel's display mode; SetBorder writes that same setting, and
            // GetShadow and SetShadow do the same with its content box.
            return ((StyledBackgroundPanel)mVisualElement).GetDisplayMode();
        }

        public void SetBorder(BrushInfo value)
        {
            ((StyledBackgroundPanel)mVisualElement).SetDisplayMode(value);
        }

        public CellBorder GetShadow()
        {
            return ((StyledBackgroundPanel)mVisualElement).GetContentBox();
        }

        public void SetShadow(CellBorder value)
        {
            ((StyledBackgroundPanel)mVisualElement).SetContentBox(value);
        }
        #endregion

        protected override void OnDraw(GraphicsScope g, global::System.Drawing.RectangleF r)
        {
            // The base paints first so the inner element is drawn on top of it, both into the same
            // rectangle r.
            base.OnDraw(g, r);
            ((IDrawable)mVisualElement).Draw(g, r);
        }

        /// <summary>
        /// Given a background rectangle, this method can be called to return the available space for the
        /// control displayed inside the background.
        /// </summary>
        /// <param name="visualModel"></param>
        /// <param name="backgroundRectangle"></param>
        /// <returns></returns>
        public override RectangleF GetBackgroundContentRectangle(MeasureContext visualModel, RectangleF backgroundRectangle)
        {
            // The base trims the rectangle first and the inner element trims what remains, so the
            // result lies inside both.
            backgroundRectangle = base.GetBackgroundContentRectangle (visualModel, backgroundRectangle);
            return ((BackgroundLayout)mVisualElement).GetBackgroundContentRectangle(visualModel, backgroundRectangle);
        }

        /// <summary>
        /// This method can be used to calculate how much space is required to display this Background.
        /// </summary>
        /// <param name="visualModel"></param>
        /// <param name="backgroundRectangleSize">The space for background rectangle (without visual elements).
        /// </param>
        /// <returns></returns>
        public override SizeF GetBackgroundExtent(MeasureContext visualModel, SizeF backgroundRectangleSize)
        {
            // Order mirrors GetBackgroundContentRectangle: the inner element adds its space first
            // and the base wraps that enlarged size, so measuring and content placement agree.
            backgroundRectangleSize = ((BackgroundLayout)mVisualElement).GetBackgroundExtent (visualModel, backgroundRectangleSize);
            return base.GetBackgroundExtent (visualModel, backgroundRectangleSize);
        }

        public PaintedElement()
        {
        }

        public PaintedElement(PaintedElement other) : base(other)
        {
        	// An inner element that is a CellValue is cloned through ICloneable so the copy owns
        	// its own; any other object is shared by reference between both instances.
        	mVisualElement = other.mVisualElement is global::Drawing.Anchoring.CellValue ? ((System.ICloneable)other.mVisualElement).Clone() : other.mVisualElement;
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
// ReSharper disable All
using GraphicsScopes;
using Measuring;
namespace CheckBoxRendering
{
    [Serializable]
    public partial class CheckBoxGlyph : CheckBoxBase
    {
        /// <summary>
        /// Fallback drawer used when themed rendering is not possible; Style and CheckBoxState
        /// setters forward each value to it so both paths always draw the same state.
        /// </summary>
        private object checkBox;

        public override object Clone()
        {
            return new CheckBoxGlyph(this);
        }

        public override ButtonStyle Style
        {
            get
            {
                return base.Style;
            }
            set
            {
                // The base keeps the value for GetElement, and the fallback drawer gets its own
                // copy.
                base.Style = value;
                ((CheckBoxBase)checkBox).Style = value;
            }
        }

        /// <summary>Returns or sets the state of the check box.</summary>
        public override CheckState2 CheckBoxState
        {
            get
            {
                return base.CheckBoxState;
            }
            set
            {
                // Stored on both so the themed and fallback paths agree.
                base.CheckBoxState = value;
                ((CheckBoxBase)checkBox).CheckBoxState = value;
            }
        }

        /// <summary>Returns the visual style element to be used for rendering.</summary>
        /// <returns>The <see cref="T:System.Windows.Forms.VisualStyles.VisualStyleElement" /> to be used when rendering.</returns>
        protected VisualStyleElement GetElement()
        {
            VisualStyleElement result;
            // Picks one of twelve theme parts from the style and check state, such as Pressed plus
            // Unchecked giving UncheckedPressed.
            if (Style == ButtonStyle.Hot)
            {
                if (CheckBoxState == CheckState2.Checked)
                {
                    result = VisualStyleElement.Button.CheckBox.CheckedHot;
                }
                else if (CheckBoxState == CheckState2.Unchecked)
                {
                    result = VisualStyleElement.Button.CheckBox.UncheckedHot;
                }
                else
                {
                    result = VisualStyleElement.Button.CheckBox.MixedHot;
                }
            }
            else if (Style == ButtonStyle.Pressed)
            {
                if (CheckBoxState == CheckState2.Checked)
                {
                    result = VisualStyleElement.Button.CheckBox.CheckedPressed;
                }
                else if (CheckBoxState == CheckState2.Unchecked)
                {
                    result = VisualStyleElement.Button.CheckBox.UncheckedPressed;
                }
                else
                {
                    result = VisualStyleElement.Button.CheckBox.MixedPressed;
                }
            }
            else if (Style == ButtonStyle.Disabled)
            {
                if (CheckBoxState == CheckState2.Checked)
                {
                    result = VisualStyleElement.Button.CheckBox.CheckedDisabled;
                }
                else if (CheckBoxState == CheckState2.Unchecked)
                {
                    result = VisualStyleElement.Button.CheckBox.UncheckedDisabled;
                }
                else
                {
                    result = VisualStyleElement.Button.CheckBox.MixedDisabled;
                }
            }
            else
            {
                // Any style other than Hot, Pressed or Disabled is drawn as Normal.
                if (CheckBoxState == CheckState2.Checked)
                {
                    result = VisualStyleElement.Button.CheckBox.CheckedNormal;
                }
                else if (CheckBoxState == CheckState2.Unchecked)
                {
                    result = VisualStyleElement.Button.CheckBox.UncheckedNormal;
                }
                else
                {
                    // Any state other than Checked or Unchecked maps to the mixed glyph.
                    result = VisualStyleElement.Button.CheckBox.MixedNormal;
                }
            }

            return result;
        }

        /// <summary>Creates the <see cref="T:System.Windows.Forms.VisualStyles.VisualStyleRenderer" /> used to draw the check box with visual styles.</summary>
        /// <param name="element">The visual style element to render.</param>
        /// <returns>The <see cref="T:System.Windows.Forms.VisualStyles.VisualStyleRenderer" /> used for visual styles.</returns>
        protected VisualStyleRenderer CreateRenderer(VisualStyleElement element)
        {
            // A new renderer is made on every call, so no theme state is cached between draws.
            return new VisualStyleRenderer(element);
        }

        /// <summary>Draws the check box, themed when visual styles are available.</summary>
        /// <param name="e">The graphics to draw with.</param>
        /// <param name="rect">The area to draw in.</param>
        protected override void OnDraw(GraphicsScope e, RectangleF rect)
        {
            // Themes can be switched off or lack this part, so both conditions are checked before
            // drawing themed; otherwise the fallback drawer paints the box.
            if (Application.RenderWithVisualStyles && VisualStyleRenderer.IsElementDefined(GetElement()))
            {
                CreateRenderer(GetElement()).DrawBackground(e.Graphics(), Rectangle.Round(rect));
            }
            else
            {
                ((IDrawable)checkBox).Draw(e, rect);
            }
        }

        /// <summary>Retrieves the size of the check box.</summary>
        /// <param name="graphics">The context to use to measure the content.</param>
        /// <param name="preferredSize">The custom-sized area for a control.</param>
        /// <returns>The width and height of the check box.</returns>
        protected override SizeF OnMeasureContent(MeasureContext graphics, SizeF preferredSize)
        {
            // Measurement uses the same test as drawing, so the reported size always matches
            // whichever path will paint the box.
            if (Application.RenderWithVisualStyles && VisualStyleRenderer.IsElementDefined(GetElement()))
            {
                // ThemeSizeType.True asks the theme for the part's natural size, so the preferred
                // size passed in is ignored on this path.
                return CreateRenderer(GetElement()).GetPartSize(graphics.Graphics(), ThemeSizeType.True);
            }

            return ((IDrawable)checkBox).Measure(graphics, Size.Empty, preferredSize);
        }
        public CheckBoxGlyph()
        {
            checkBox = new CheckBoxBase();
        }

        public CheckBoxGlyph(CheckBoxGlyph other) : base(other)
        {
            checkBox = ((ICloneable)other.checkBox).Clone();
        }
    }
}

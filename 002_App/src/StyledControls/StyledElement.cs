/*
 * Holds a button state for a styled element behind an overridable Style property, and copies it
 * when one element is built from another.
 */
using System;
using App.Styling;
using BackgroundLayout2;
using Drawing.Anchoring;
// ReSharper disable All
namespace StyledControls
{
    [Serializable]
    public abstract class StyledElement : BackgroundLayout, ILayoutElement, IStyledItem, ICloneable, CellValue
    {
        private ButtonState2 style;

        public virtual ButtonState2 Style
        {
            get
            {
                return style;
            }
            set
            {
                style = value;
            }
        }

        /// <summary>
        /// Reports Style as worth saving only when it differs from Normal.
        /// </summary>
        protected virtual bool ShouldSerializeStyle()
        {
            return Style != ButtonState2.Normal;
        }
        public StyledElement()
        {
        }

        public StyledElement(StyledElement other) : base(other)
        {
        	// Copies the field directly, so no override of the Style setter runs during
        	// construction.
        	style = other.style;
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;
using Measuring;

namespace GraphicsScopes
{
    /// <summary>
    /// A check box drawn in the classic look: checked, unchecked or indeterminate, normal, hot,
    /// pressed or disabled.
    /// </summary>
    [Serializable]
    public class CheckBoxBase : IDrawable, global::Ui.CheckableStyles.CheckBoxControl
    {
        private ButtonStyle style = ButtonStyle.Normal;
        private CheckState2 checkBoxState;

        public CheckBoxBase()
        {
        }

        public CheckBoxBase(CheckBoxBase other) : base(other)
        {
            style = other.style;
            checkBoxState = other.checkBoxState;
        }

        public virtual ButtonStyle Style
        {
            get { return style; }
            set { style = value; }
        }

        public virtual CheckState2 CheckBoxState
        {
            get { return checkBoxState; }
            set { checkBoxState = value; }
        }

        protected override void OnDraw(GraphicsScope scope, RectangleF bounds)
        {
            // Indeterminate is drawn as Checked plus Inactive, since ButtonState has no flag of
            // its own for it.
            ButtonState state = ButtonState.Normal;
            if (checkBoxState == CheckState2.Checked)
            {
                state |= ButtonState.Checked;
            }
            else if (checkBoxState == CheckState2.Indeterminate)
            {
                state |= ButtonState.Checked | ButtonState.Inactive;
            }
            // Disabled adds Inactive, so a disabled indeterminate box looks the same as an enabled
            // one.
            if (style == ButtonStyle.Pressed || style == ButtonStyle.Down)
            {
                state |= ButtonState.Pushed;
            }
            else if (style == ButtonStyle.Disabled)
            {
                state |= ButtonState.Inactive;
            }
            Rectangle box = Rectangle.Round(bounds);
            // Draws a centred square on the shorter side. For bounds 20x13 at (0,0), side is 13
            // and the box sits at (3,0). A zero or negative side draws nothing.
            int side = Math.Min(box.Width, box.Height);
            if (side <= 0)
            {
                return;
            }
            ControlPaint.DrawCheckBox(scope.Graphics(), new Rectangle(box.X + (box.Width - side) / 2, box.Y + (box.Height - side) / 2, side, side), state);
        }

        protected override SizeF OnMeasureContent(MeasureContext context, SizeF maximumSize)
        {
            // Fixed at 13x13 whatever maximumSize is.
            return new SizeF(13f, 13f);
        }

        public override object Clone()
        {
            return new CheckBoxBase(this);
        }
    }
}

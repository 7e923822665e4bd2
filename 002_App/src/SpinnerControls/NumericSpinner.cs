namespace SpinnerControls
{
    using System;
    using System.Windows.Forms;
    using App.Scrolling;

    /// <summary>
    /// A numeric up-down box that works as a scroll bar (App.Scrolling.IScrollBar): its range and
    /// value as whole numbers, SmallChange as the step of its arrows, and Scroll raised with
    /// every change of the value.
    /// </summary>
    public class NumericSpinner : NumericUpDown, IScrollBar
    {
        public new long Minimum
        {
            get => (long)base.Minimum;
            set => base.Minimum = value;
        }

        public new long Maximum
        {
            get => (long)base.Maximum;
            set => base.Maximum = value;
        }

        public long CurrentValue
        {
            get => (long)Value;
            set => Value = value;
        }

        public int SmallChange
        {
            get => (int)Increment;
            set => Increment = value;
        }

        public int LargeChange { get; set; }

        public event ScrollEventHandler Scroll;

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            Scroll?.Invoke(this, new ScrollEventArgs(ScrollEventType.ThumbPosition, (int)CurrentValue));
        }
    }
}

/*
 * Spans a border across the current row, trimmed to the columns whose subitem indexes are given by
 * Padding and Margin.
 */
namespace App.Rendering.Padding
{
    using System.Drawing;

    using App.Rendering.Gradients;

    using global::Cells;

    public class PaddedBorderRenderer : GradientBorderRenderer
    {
        private int padding;
        private int margin;

        public int Padding()
        {
            return this.padding;
        }

        public void SetPadding(int value)
        {
            this.padding = value;
        }

        public int Margin()
        {
            return this.margin;
        }

        public void SetMargin(int value)
        {
            this.margin = value;
        }

        protected override Rectangle GetBounds()
        {
            // Without a list item the whole row is used.
            Rectangle bounds = this.RowBounds();

            if (this.ListItem() == null)
            {
                return bounds;
            }

            // A negative Padding or Margin leaves that side at the row edge. For a row at X 0 and
            // width 500, a Padding subitem starting at 100 gives X 100 and width 400. A Margin
            // subitem ending at 350 then gives width 250.
            if (this.Padding() >= 0)
            {
                Rectangle left = GetBoundsAt(this.ListItem(), this.Padding());

                if (!left.IsEmpty)
                {
                    bounds.Width = bounds.Right - left.Left;
                    bounds.X = left.Left;
                }
            }

            if (this.Margin() >= 0)
            {
                Rectangle right = GetBoundsAt(this.ListItem(), this.Margin());

                if (!right.IsEmpty)
                {
                    bounds.Width = right.Right - bounds.Left;
                }
            }

            return bounds;
        }

        internal static Rectangle GetBoundsAt(object item, int index)
        {
            // The item must be CellData, or the cast throws InvalidCastException.
            return ((CellData)item).GetSubItemBounds(index);
        }
    }
}

/*
 * Supplies the current cell's rectangle as the area for the inherited rounded, gradient-filled
 * border.
 */
namespace App.Rendering.EmptyBounds
{
    using System.Drawing;

    using App.Rendering.Gradients;

    public class EmptyBoundsRenderer : GradientBorderRenderer
    {
        protected override Rectangle GetBounds()
        {
            return this.CellBounds;
        }
    }
}

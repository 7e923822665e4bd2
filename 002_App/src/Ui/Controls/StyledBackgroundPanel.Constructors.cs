using System.Drawing;

namespace Ui.Controls
{
    public partial class StyledBackgroundPanel
    {
        /// <summary>
        /// A control-coloured gradient background at the given angle with a thin dark border.
        /// </summary>
        public StyledBackgroundPanel(float angle)
        {
            background = new Rendering.Gradients.GradientBackground();
            backColor = SystemColors.Control;
            contentBox = new App.Borders.CellBorder(new GraphicsStrokes.StrokeStyle(SystemColors.ControlDark, 1f));
            scale = angle;
            displayMode = BrushInfo.Gradient;
        }

        public StyledBackgroundPanel(StyledBackgroundPanel other) : base(other)
        {
            // The background is cloned so the copies never share it. contentBox is the same object
            // in both panels.
            background = ((System.ICloneable)other.background).Clone();
            backColor = other.backColor;
            contentBox = other.contentBox;
            scale = other.scale;
            displayMode = other.displayMode;
        }
    }
}

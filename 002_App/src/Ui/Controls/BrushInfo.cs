namespace Ui.Controls
{
    /// <summary>
    /// How a background is filled: not at all, with one colour, or with a gradient.
    /// </summary>
    public enum BrushInfo
    {
        None,
        Solid,
        Gradient,
    }
}

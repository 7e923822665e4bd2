namespace Rendering
{
    public enum GradientDirection
    {
        Horizontal,
        Vertical,
    }
}

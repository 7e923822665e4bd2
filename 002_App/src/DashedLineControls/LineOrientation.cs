namespace DashedLineControls
{
    /// <summary>
    /// Which way a dashed line runs; Horizontal is the default value, zero.
    /// </summary>
    public enum LineOrientation
    {
        Horizontal,
        Vertical,
    }
}

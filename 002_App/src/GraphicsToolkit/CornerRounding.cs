using System;

namespace GraphicsToolkit
{
    /// <summary>
    /// Which corners of a rectangle are drawn rounded.
    /// </summary>
    [Flags]
    public enum CornerRounding
    {
        None = 0,
        TopLeft = 1,
        TopRight = 2,
        BottomLeft = 4,
        BottomRight = 8,
        All = TopLeft | TopRight | BottomLeft | BottomRight,
    }
}

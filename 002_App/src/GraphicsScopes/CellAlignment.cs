namespace GraphicsScopes
{
    /// <summary>
    /// Where content sits in a cell: three rows (top, middle, bottom) by three columns.
    /// </summary>
    public enum CellAlignment
    {
        TopLeft = 1,
        TopCenter = 2,
        TopRight = 4,
        MiddleLeft = 16,
        MiddleCenter = 32,
        MiddleRight = 64,
        BottomLeft = 256,
        BottomCenter = 512,
        BottomRight = 1024,
    }
}

namespace CellLayout
{
    /// <summary>
    /// The four areas of a grid with frozen rows and columns, under the two sets of names its
    /// callers use (the corner is both frozen; the row header holds the frozen columns, the column
    /// header the frozen rows), the cells in view, and no area.
    /// </summary>
    public enum CellBounds
    {
        None = 0,
        Corner = 1,
        Left = Corner,
        RowHeader = 2,
        Top = RowHeader,
        FrozenColumn = RowHeader,
        ColumnHeader = 3,
        Right = ColumnHeader,
        FrozenRow = ColumnHeader,
        Body = 4,
        Bottom = Body,
        Scrollable = Body,
        Visible = 5,
    }
}

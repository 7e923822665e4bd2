namespace TrimMode
{
    /// <summary>
    /// How text too long for its cell is cut.
    /// </summary>
    public enum CellFormat
    {
        None,
        EllipsisCharacter,
        EllipsisWord,
    }
}

namespace PasteModes
{
    /// <summary>
    /// How copied map values are pasted: in place of the target's values, added to them, or as a
    /// change in percent of them. Each copy names the same three modes after what it copied.
    /// </summary>
    public enum ChunkKind
    {
        Replace,
        Add,
        Multiply,
        Position = Replace,
        Difference = Add,
        Remainder = Multiply,
        Background = Replace,
        Highlight = Add,
        Selection = Multiply
    }
}

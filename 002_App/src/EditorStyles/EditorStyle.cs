namespace EditorStyles
{
    /// <summary>
    /// Border look of an editor panel.
    /// </summary>
    public enum EditorStyle
    {
        None,
        System,
    }
}

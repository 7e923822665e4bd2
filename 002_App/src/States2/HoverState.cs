namespace States2
{
    /// <summary>Whether the pointer is over a control.</summary>
    public enum HoverState
    {
        Normal,
        Hover
    }
}

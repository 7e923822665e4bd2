namespace States
{
    /// <summary>
    /// State of a control hosted in a grid cell.
    /// </summary>
    public enum ItemState
    {
        Added,
    }
}

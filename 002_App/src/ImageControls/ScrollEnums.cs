namespace ImageControls
{
    /// <summary>The direction an image scroll bar runs in.</summary>
    public enum ScrollOrientation
    {
        Horizontal,
        Vertical
    }

    /// <summary>How an image fills the part of a scroll bar it is drawn in.</summary>
    public enum ImageLayoutMode
    {
        Stretch,
        Tile
    }

    /// <summary>The part of a scroll bar at a point.</summary>
    public enum ScrollHitArea
    {
        None,
        SmallDecrement,
        LargeDecrement,
        Thumb,
        LargeIncrement,
        SmallIncrement
    }
}

namespace Drawing.Regions
{
    /// <summary>
    /// Which part of a bordered rectangle a point falls on.
    /// </summary>
    public enum HitRegion
    {
        None,
        Content,
        Left,
        Right,
        Top,
        Bottom,
        Inside,
    }
}

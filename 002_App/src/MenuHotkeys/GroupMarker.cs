namespace MenuHotkeys
{
    /// <summary>
    /// Marks a menu extension whose items the map menu sets off by a separator.
    /// </summary>
    public interface GroupMarker
    {
    }
}

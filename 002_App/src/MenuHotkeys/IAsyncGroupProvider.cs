namespace MenuHotkeys
{
    /// <summary>
    /// Marks a menu extension whose items follow those of the extension T in the map menu
    /// (ExtensionMenus.ExtensionMenu orders the extensions by it).
    /// </summary>
    public interface IAsyncGroupProvider<T>
    {
    }
}

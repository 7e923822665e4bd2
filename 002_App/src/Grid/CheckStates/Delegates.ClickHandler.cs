namespace Events.Tokens
{
    /// <summary>
    /// The event data is a MenuItemEventArgs; sender is the object raising the event.
    /// </summary>
    public delegate void ClickHandler(object sender, global::MenuEvents.MenuItemEventArgs e);
}

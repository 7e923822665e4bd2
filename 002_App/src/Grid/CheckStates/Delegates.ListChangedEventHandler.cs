namespace Events.Item2
{
    /// <summary>
    /// Handlers get the sender and the item's arguments as passed, with no other data.
    /// </summary>
    public delegate void ListChangedEventHandler(object sender, global::Events.Item.ItemEventArgs e);
}

namespace Events.Notification
{
    /// <summary>
    /// The event data is a RegionSwapEventArgs; sender is the object raising the event.
    /// </summary>
    public delegate void ChangeHandler(object sender, global::RegionSwapEvents.RegionSwapEventArgs e);
}

namespace Validation
{
    /// <summary>
    /// Raised before an editor writes a value; a handler may change the value in the arguments or
    /// cancel the write.
    /// </summary>
    public delegate void ValidatingEventHandler(object sender, global::Events.Tagged.TaggedCancelableEventArgs e);
}

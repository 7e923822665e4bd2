namespace Conversion.Events
{
    /// <summary>
    /// Handlers get the sender and the change's arguments as passed, with no other data.
    /// </summary>
    public delegate void ConversionHandler(object sender, global::ChangeEvents.ChangeEventArgs e);
}

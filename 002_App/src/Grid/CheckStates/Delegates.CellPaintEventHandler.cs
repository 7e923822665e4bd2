namespace Ui.Reporting
{
    /// <summary>
    /// The event data is an ExceptionEventArgs; sender is the object raising the event.
    /// </summary>
    public delegate void CellPaintEventHandler(object sender, global::ExceptionEvents.ExceptionEventArgs e);
}

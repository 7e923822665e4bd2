namespace Ui.ChangeEvents
{
    /// <summary>
    /// Handlers get the sender and the sort arguments as passed, with no other data.
    /// </summary>
    public delegate void RangeRowsEventHandler(object sender, global::SortEvents.SortEventArgs e);
}

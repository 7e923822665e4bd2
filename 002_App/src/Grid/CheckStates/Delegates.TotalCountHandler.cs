namespace Ui.Totals
{
    /// <summary>
    /// Handlers get only the new total, with no sender.
    /// </summary>
    public delegate void TotalCountHandler(int total);
}

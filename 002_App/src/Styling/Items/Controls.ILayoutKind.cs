namespace Ui.Layouts
{
    /// <summary>
    /// Values are numbered explicitly. An unassigned field of this type reads as TabbedOne, the
    /// zero value.
    /// </summary>
    public enum ILayoutKind
    {
        TabbedOne = 0,
        AllSizable = 1,
        TwoVisible = 2,
    }
}

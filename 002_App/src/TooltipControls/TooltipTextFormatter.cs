using CellEvents;

namespace TooltipControls
{
    /// <summary>
    /// The part of a cell model that gives the cell's tooltip text.
    /// </summary>
    public interface TooltipTextFormatter : IEventArgs
    {
        string GetText(CellReference cell);
    }
}

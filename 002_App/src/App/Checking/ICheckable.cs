using CellEvents;
using TriStateSettings;

namespace App.Checking
{
    /// <summary>
    /// The part of a cell model that holds a check box's state: read for a cell, and set to
    /// checked, unchecked or (null) indeterminate.
    /// </summary>
    public interface ICheckable : IEventArgs
    {
        Setting GetCheckState(CellReference cell);

        void SetChecked(CellReference cell, bool? value);
    }
}

using System;

namespace Cells
{
    /// <summary>
    /// What starts editing a cell: gaining the focus, a click on the focused cell, a double click
    /// on it, typing a character, or F2.
    /// </summary>
    [Flags]
    public enum CellFlags
    {
        None = 0,
        Visible = 1,
        Click = 2,
        Double = 4,
        AcceptsReturn = 8,
        Delete = 16,
        Default = Delete | Double | AcceptsReturn,
    }
}

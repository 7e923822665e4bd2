using System;

namespace LayoutTypes
{
    /// <summary>
    /// How a row or column is sized: fitted to its cells (only to those in view with
    /// VisibleOnly), stretched to fill the view, and never below the grid's minimum (Fixed).
    /// Rows and columns name the same flags differently.
    /// </summary>
    [Flags]
    public enum AutoSizeMode
    {
        None = 0,
        Enabled = 1,
        AutoSize = Enabled,
        Fill = 2,
        FillWidth = Fill,
        VisibleOnly = 4,
        VisibleRowsOnly = VisibleOnly,
        Fixed = 8,
        MinimumWidth = Fixed,
        count = Enabled | Fill,
    }
}

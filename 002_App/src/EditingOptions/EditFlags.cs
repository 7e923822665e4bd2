using System;

namespace EditingOptions
{
    /// <summary>
    /// Which clipboard keys the grid acts on; none by default.
    /// </summary>
    [Flags]
    public enum EditFlags
    {
        Default = 0,
        Copy = 1,
        Cut = 2,
        Paste = 4,
        Delete = 8,
    }

    /// <summary>
    /// Whether cells put on the clipboard are copied or cut (cleared once pasted).
    /// </summary>
    public enum FormatOptions
    {
        Copy,
        Cut,
    }

    /// <summary>
    /// What the selection does with the focused cell when the grid gains or loses the focus.
    /// </summary>
    [Flags]
    public enum EditingControl
    {
        None = 0,
        EditOnEnter = 1,
        EndEditOnValidated = 2,
        SelectOnValidated = 4,
    }
}

using System;

namespace ControlFlags
{
    /// <summary>
    /// The keys and mouse gestures the grid handles itself.
    /// </summary>
    [Flags]
    public enum CellEditor
    {
        None = 0,
        ArrowKeys = 16,
        TabKey = 32,
        PageKeys = 64,
        EnterKey = 128,
        EscapeKey = 256,
        MultiSelect = 512,
        RangeSelect = 1024,
        Default = ArrowKeys | TabKey | PageKeys | EnterKey | EscapeKey,
    }
}

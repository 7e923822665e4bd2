using System;

namespace ExportSettings
{
    /// <summary>
    /// What the sheet exporter writes: the whole document around the table, and the cells'
    /// background colours.
    /// </summary>
    [Flags]
    public enum ExportFlags
    {
        None = 0,
        FullDocument = 1,
        Background = 2,
        All = FullDocument | Background,
    }
}

using System;

namespace DialogShortcuts
{
    /// <summary>The keys that close SettingsDialog2 (its ProcessCmdKey): Escape as Cancel, Enter as OK.</summary>
    [Flags]
    public enum ShortcutFlags
    {
        None = 0,
        EscCausesCancel = 1,
        EnterCausesOk = 2
    }
}

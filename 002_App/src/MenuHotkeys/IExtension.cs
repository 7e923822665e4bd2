/*
 * Extension contract: it builds ToolStripItem menu entries for a MapEntity. At Initialize it
 * receives an Action for registering hotkeys, each one pairing a KeyCombination with a
 * MapEntityCallback.
 */
namespace MenuHotkeys
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Addressing;
    using Docking.Hotkeys;
    using MapHotkeyHandlers;

    public interface IExtension
    {
        IEnumerable<ToolStripItem> GetMenuItems(MapEntity map);

        void Initialize(Action<KeyCombination, MapEntityCallback> registerHotkey);
    }
}

/*
 * Callback that receives one MapEntity; IExtension pairs it with a KeyCombination when registering
 * hotkeys.
 */
namespace MapHotkeyHandlers
{
    using Addressing;

    public delegate void MapEntityCallback(MapEntity map);
}

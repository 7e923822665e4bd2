/*
 * This form registers itself as an application-wide message filter when it is constructed and
 * removes itself when disposed. While registered, it checks each key-down message the application
 * pumps against a table of key combinations mapped to actions. A hotkey never consumes the
 * message, so normal key handling still runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Docking.Hotkeys;

namespace Docking.Contracts
{
    public class HotkeyForm : Form, IMessageFilter
    {
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_SYSKEYDOWN = 0x0104;
        public void RegisterHotkey(KeyCombination combination, Action action)
        {
            if (!hotkeys.ContainsKey(combination))
                hotkeys.Add(combination, action);
            else
                hotkeys[combination] = action + hotkeys[combination];
        }
        public void UnregisterHotkey(KeyCombination combination, Action action)
        {
            if (!hotkeys.ContainsKey(combination))
                return;
            // Removing the last action leaves the combination mapped to null, which
            // PreFilterMessage checks before invoking.
            hotkeys[combination] -= action;
        }

        protected override void Dispose(bool disposing)
        {
            Application.RemoveMessageFilter(this);
            base.Dispose(disposing);
        }
        readonly Dictionary<KeyCombination, Action> hotkeys;
        public HotkeyForm()
            : base()
        {
            hotkeys = new Dictionary<KeyCombination, Action>(new KeyCombination.KeyCombinationComparer());
            Application.AddMessageFilter(this);
        }
        public bool PreFilterMessage(ref Message message)
        {
            bool isKeyDown = false;
            var key = Keys.None;
            var modifier = Keys.None;
            int n = message.Msg;
            if (n == WM_KEYDOWN)
            {
                isKeyDown = true;
                key = (Keys)(int)message.WParam;
                // ModifierKeys reads the current Ctrl/Shift/Alt state, so Ctrl+S arrives as key S
                // with modifier Control.
                modifier = ModifierKeys;
            }
            else if (n == WM_SYSKEYDOWN)
            {
                // Keys pressed while Alt is held arrive as WM_SYSKEYDOWN, so this branch lets Alt
                // combinations reach the table.
                isKeyDown = true;
                key = (Keys)(int)message.WParam;
                modifier = ModifierKeys;
            }
            KeyCombination combination = new KeyCombination(modifier, key);
            if (isKeyDown && hotkeys.ContainsKey(combination))
            {
                Action action = hotkeys[combination];
                if (action != null)
                    action();
            }
            // Returning false lets the message continue to its target control even after a hotkey
            // fired.
            return false;
        }
    }
}

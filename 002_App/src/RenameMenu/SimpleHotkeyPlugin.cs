/*
 * Offers a context-menu entry that renames a map entity in place. CreateMenuItems yields the
 * entry. Clicking it swaps the entry for an autocomplete combo box at the same position. Picking a
 * list entry or pressing Return renames through restoreAssist, and Return also swaps the combo box
 * back for a fresh entry. installMenu keeps the context menu open while these items are clicked.
 */
using System;
using MenuHotkeys;
using MapHotkeyHandlers;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;
using Addressing;
using App.Drawing;
using App.Renaming;
using AssistHost;
using ChildSources;
using Jobs;
using Docking.Hotkeys;
using DocumentViewer;
using Elements2;
using ElementSets;
using Extensions;
using ProjectWorkspace;
namespace RenameMenu {

	public class SimpleHotkeyPlugin : IExtension {
        IEnumerable<ToolStripItem> IExtension.GetMenuItems(MapEntity map) => CreateMenuItems(map);

		readonly DocumentPresenter presenter;
		public SimpleHotkeyPlugin(DocumentPresenter presenter) {
			this.presenter = presenter;
		}
		public IEnumerable<ToolStripItem> CreateMenuItems(MapEntity map) {
			// With no map there is nothing to rename, so no item is produced.
			if (map == null) yield break;
			yield return GetModeMenu(map);
		}
		ToolStripMenuItem GetModeMenu(MapEntity map) {
			var itemAssistHotkeyRename = new ToolStripMenuItem();
			itemAssistHotkeyRename.Text = "Assist hotkey rename";
			itemAssistHotkeyRename.ForeColor = Color.LightGreen;
			itemAssistHotkeyRename.ShortcutKeys = Keys.R|Keys.Alt;
			itemAssistHotkeyRename.ShortcutKeyDisplayString = "Alt+R";
			itemAssistHotkeyRename.ShowShortcutKeys = true;
			itemAssistHotkeyRename.Image = SollaBex.Properties.Resources.AssistRename;
			installMenu(itemAssistHotkeyRename);
			// The combo box is inserted at the entry's old index so the menu layout stays put, and
			// its text is fully selected so typing replaces the current name.
			itemAssistHotkeyRename.Click += delegate {
				var menu = itemAssistHotkeyRename.GetCurrentParent() as ContextMenuStrip;
				if (menu == null) return;
				var index = menu.Items.IndexOf(itemAssistHotkeyRename);
				menu.Items.Remove(itemAssistHotkeyRename);
				itemAssistHotkeyRename.Dispose();
				var text = GetTextbox(map);
				if (text == null) return;
				menu.Items.Insert(index,text);
				text.Focus();
				text.SelectionStart = 0;
				text.SelectionLength = text.Text.Length;
			};
			return itemAssistHotkeyRename;
		}
		/// <summary>
		/// Cancels closing only when this item is selected and the close reason is ItemClicked, so
		/// clicking it leaves the menu open for the swap. On each owner change the handler moves
		/// from the previous strip to the new one, and an owner that is not a ContextMenuStrip gets
		/// no handler.
		/// </summary>
		void installMenu(ToolStripItem item) {
			ContextMenuStrip oldParent=null;
			ToolStripDropDownClosingEventHandler closeIt = delegate(object sender_, ToolStripDropDownClosingEventArgs closeArgs) {
				closeArgs.Cancel=item.Selected && closeArgs.CloseReason ==ToolStripDropDownCloseReason.ItemClicked;
			};
			item.OwnerChanged += delegate {
				if(oldParent!=null) {
					oldParent.Closing -= closeIt;
				}
				oldParent = item.Owner as ContextMenuStrip;
				if(oldParent==null) return;
				oldParent.Closing += closeIt;
			};
		}
		ToolStripComboBox GetTextbox(MapEntity map) {
			var textBox = new ToolStripComboBox();
			textBox.BackColor = Color.Gray;
			textBox.ForeColor = Color.White;
			textBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
			textBox.AutoCompleteSource = AutoCompleteSource.ListItems;
			// A NullReferenceException anywhere in the store lookup or setup yields null, so the
			// click offers no combo box.
			try {
				var store = (AutocompleteStore)((AssistManager)presenter.Loader).GetAssist<NameMapper>().Store;
				textBox.Items.AddRange(((IEnumerable)store.GetNames()).Cast<object>().ToArray());
				textBox.ComboBox.Width = 200;
				textBox.ForeColor = Color.FromArgb(255, 96, 0, 0);
				textBox.FlatStyle = FlatStyle.Flat;
				textBox.Text = map.Name;
			} catch (NullReferenceException) {
				textBox = null;
			}
			if (textBox == null) return null;
			installMenu(textBox);
			// Reassigning the captured map keeps later handlers on the value that restoreAssist
			// returns.
			textBox.SelectedIndexChanged += delegate{ map = restoreAssist(map, textBox.Text);};
			// Only Return commits and restores a fresh menu entry, which is selected so keyboard
			// navigation continues.
			textBox.KeyDown += delegate(object s, KeyEventArgs e) {
				if(e.KeyCode != Keys.Return) return;
				map = restoreAssist(map, textBox.Text);
				var menu = textBox.GetCurrentParent() as ContextMenuStrip;
				if(menu==null) return;
				var index = menu.Items.IndexOf(textBox);
				menu.Items.Remove(textBox);
				textBox.Dispose();
				var combo = GetModeMenu(map);
				menu.Items.Insert(index,combo);
				menu.Focus();
				combo.Select();
			};
			return textBox;
		}
		/// <summary>
		/// The typed text is first resolved through NameMapper. When the parent is a BoundItem, the
		/// parent ContainerNode is renamed instead of the map itself. Afterwards the document and
		/// tree are refreshed and the names are reloaded.
		/// </summary>
		MapEntity restoreAssist(MapEntity map, string s) {
			var oldName = map.Name;
			s = (string)((AssistManager)presenter.Loader).GetAssist<NameMapper>().ResolveName(s);
			if (map.Parent is BoundItem) {
				((ProjectSession)presenter.History).ExecuteAction(delegate { ((ContainerNode)map.Parent).Name = s; }, string.Format("hotkey rename {0} to {1} (select another assist)", oldName, s), false, false);
			} else {
				((ProjectSession)presenter.History).ExecuteAction(delegate { map.Name = s; }, string.Format("hotkey rename {0} to {1}", oldName, s), false, false);
			}
			((ChartBridge)presenter.Document).Refresh();
			presenter.RefreshTree();
			((AssistManager)presenter.Loader).GetAssist<NameMapper>().LoadNames(null);
			return map;
		}
		/// <summary>
		/// Registers nothing through the callback; the Alt+R shortcut is set on the menu item
		/// instead.
		/// </summary>
		public void Initialize(Action<KeyCombination, MapEntityCallback> registerHotkey) {
		}
	}
}

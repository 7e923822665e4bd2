/*
 * Builds menu entries that bind a map under its parent container as Min, Max or All. The entries
 * reach the user in two ways: EnumerateMenuItems yields a submenu for the map's menu, and
 * Initialize registers Alt+G to pop up the same choices at the cursor. Both routes share
 * CreateModeItems, whose click handlers call ApplyBinding to change the model and then resync and
 * redraw the presenter's views.
 */
using Addressing;
using App.Drawing;
using App.Graphing.ProjectModels;
using App.Pages;
using Blocks;
using ContextMenus2;
using Docking.Hotkeys;
using Documents;
using DocumentViewer;
using SollaBex.Mod.Installer;
using MenuHotkeys;
using Elements2;
using ElementSets;
using FolderMenus;
using LabelStyling;
using Localization3;
using Model2;
using ParentRefs;
using SollaBex.Core.Metadata;
using ProjectWorkspace;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SollaBex.MapMenus
{
    public class MapMenu : IExtension, IAsyncGroupProvider<FolderMenuBuilder>
    {
        IEnumerable<ToolStripItem> IExtension.GetMenuItems(MapEntity map) => EnumerateMenuItems(map);

        /// <summary>
        /// Held as object but only ever set from the DocumentPresenter constructor argument, so the
        /// cast in ApplyBinding succeeds for any instance built here.
        /// </summary>
        private readonly object presenter;

        public MapMenu(DocumentPresenter presenter)
        {
            this.presenter = presenter;
        }

        /// <summary>
        /// The model changes run inside the session's ExecuteAction, with a description formatted
        /// from the map name; the view refresh happens afterwards, outside the action.
        /// </summary>
        private void ApplyBinding(MapEntity map, BoundItem.BoundItemKind kind)
        {
            DocumentPresenter documentPresenter = (DocumentPresenter)presenter;
            // Assigned inside the action and read after it, so the TreeSynchronizer below depends
            // on the action having already run.
            ArchiveEntry tree = null;

            ((ProjectSession)documentPresenter.History).ExecuteAction(() =>
            {
                // First throws when the document holds no ArchiveEntry, so a document without one
                // cannot be bound.
                tree = ((IEnumerable)((DocumentModel2)((MapDocumentNode)documentPresenter.Model).Controlled).Document).OfType<ArchiveEntry>().First();
                // For a System map, the parent node is moved out of its current container into the
                // archive entry and the flag is cleared before resolving, so the map is no longer
                // System once it is bound.
                if (map.System)
                {
                    ((ContainerNode)map.Parent).Remove((ItemValue)map.GetParentNode());
                    ((ContainerNode)tree).Add((ItemValue)map.GetParentNode());
                    map.System = false;
                }
                ((ContainerNode)map.Parent).ResolveItem(map, kind);
            }, string.Format(StringTable.GetFormatName(38102), map.Name), false, false);

            ((PageEditor)((MapDocumentNode)documentPresenter.Model).Maps).AttachTo(new TreeSynchronizer(tree, (EntityCollection)((DocumentModel2)((MapDocumentNode)documentPresenter.Model).Controlled).Document));
            ((PageEditor)((MapDocumentNode)documentPresenter.Model).Maps).ConnectControlled();
            ((ChartBridge)documentPresenter.Document).Redraw();
            documentPresenter.RefreshTree();
        }

        /// <summary>
        /// Alt+G is the only hotkey registered here; the callback receives whichever map the hotkey
        /// handler passes in.
        /// </summary>
        public void Initialize(Action<KeyCombination, MapHotkeyHandlers.MapEntityCallback> registerHotkey)
        {
            registerHotkey(new KeyCombination(Keys.Alt, Keys.G), ShowMapMenu);
        }

        private void ShowMapMenu(MapEntity map)
        {
            // Nothing is shown for a map whose parent is already a BoundItem.
            if (!(map.Parent is BoundItem))
            {
                StyledContextMenu menu = new StyledContextMenu();
                LightGrayToolLabel title = new LightGrayToolLabel(StringTable.GetFormatName(38156));
                title.Enabled = false;
                title.Image = SollaBex.Properties.Resources.AssistGroup;
                menu.Items.Add(title);
                menu.Items.AddRange(CreateModeItems(map));
                menu.Show(Cursor.Position);
            }
        }

        /// <summary>
        /// Returns a fresh array on each call, with the three items in Min, Max, All order. Each
        /// handler captures map, so items built for one map always bind that map.
        /// </summary>
        private ToolStripItem[] CreateModeItems(MapEntity map)
        {
            ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(StringTable.GetFormatName(38004));
            toolStripMenuItem.ForeColor = Color.LightGoldenrodYellow;
            toolStripMenuItem.Click += delegate
            {
                ApplyBinding(map, BoundItem.BoundItemKind.Min);
            };
            ToolStripMenuItem toolStripMenuItem2 = new ToolStripMenuItem(StringTable.GetFormatName(38040));
            toolStripMenuItem2.ForeColor = Color.LightGoldenrodYellow;
            toolStripMenuItem2.Click += delegate
            {
                ApplyBinding(map, BoundItem.BoundItemKind.Max);
            };
            ToolStripMenuItem toolStripMenuItem3 = new ToolStripMenuItem(StringTable.GetFormatName(38076));
            toolStripMenuItem3.ForeColor = Color.LightGoldenrodYellow;
            toolStripMenuItem3.Click += delegate
            {
                ApplyBinding(map, BoundItem.BoundItemKind.All);
            };
            return new ToolStripItem[3]
            {
                toolStripMenuItem,
                toolStripMenuItem2,
                toolStripMenuItem3
            };
        }

        /// <summary>
        /// A lazy iterator that yields zero or one item: nothing for a map with no parent, or for
        /// one whose parent node is a group.
        /// </summary>
        public IEnumerable<ToolStripItem> EnumerateMenuItems(MapEntity map)
        {
            if (map.Parent != null && !((MapTreeNode)((ContainerNode)map.Parent).Node).IsGroup)
            {
                // ShortcutKeyDisplayString only labels the entry; the key itself is registered in
                // Initialize.
                ToolStripMenuItem val = new ToolStripMenuItem(StringTable.GetFormatName(38192))
                {
                    ForeColor = Color.LightGray,
                    ShowShortcutKeys = true,
                    ShortcutKeyDisplayString = StringTable.GetFormatName(38228),
                    Image = SollaBex.Properties.Resources.AssistGroup
                };
                val.DropDownItems.AddRange(CreateModeItems(map));
                yield return val;
            }
        }
    }
}

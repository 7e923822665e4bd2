/*
 * Builds context-menu entries that move a map entity within the document tree, either to the root
 * archive entry or into one of the root's folders. BuildMenuItems, also reached through
 * IExtension.GetMenuItems, produces the items. Each item's click handler runs the tree change as a
 * single presenter history action with a formatted label, then calls RefreshView. All state comes
 * from the injected presenter, and the root is looked up again on each access.
 */
using System;
using MenuHotkeys;
using MapHotkeyHandlers;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Addressing;
using Blocks;
using Content;
using ParentRefs;
using Docking.Hotkeys;
using DocumentViewer;
using Elements2;
using Localization3;
using NodeTrees;
using SollaBex.Core.Metadata;
using SollaBex.Properties;
using RenameMenu;

namespace FolderMenus
{
    public class FolderMenuBuilder : IExtension, IAsyncGroupProvider<SimpleHotkeyPlugin>, GroupMarker
    {
        IEnumerable<ToolStripItem> IExtension.GetMenuItems(MapEntity map) => BuildMenuItems(map);

        private readonly DocumentPresenter presenter;

        public FolderMenuBuilder(DocumentPresenter presenter)
        {
            this.presenter = presenter;
        }

        private IEnumerable<ContentNode> Document => presenter.Model.Controlled.Document;

        /// <summary>
        /// First() throws InvalidOperationException when the document holds no ArchiveEntry.
        /// </summary>
        private ArchiveEntry RootEntry => Document.OfType<ArchiveEntry>().First();

        public IEnumerable<ToolStripItem> BuildMenuItems(MapEntity map)
        {
            // A system map gets one extra item that moves it straight under the root entry.
            if (map.System)
            {
                var itm = new ToolStripMenuItem(StringTable.GetFormatName(38922));
                itm.ForeColor = Color.LightGray;
                itm.ShortcutKeyDisplayString = StringTable.GetFormatName(38970);
                itm.ShowShortcutKeys = true;
                itm.Image = Resources.AssistFolder;
                itm.Click += (_, __) => SwitchMap2(map);
                yield return itm;
            }

            // Candidate folders are the root's GuardedNodeList children whose node is not a system
            // map; the cast throws if a node is not a MapTreeNode.
            var folders = RootEntry.OfType<GuardedNodeList>().Where(x => !((MapTreeNode)x.Node).System).ToList();
            // Stopping here still leaves the root item above, if one was yielded.
            if (folders.Count <= 0)
                yield break;

            var sysfold = new ToolStripMenuItem(StringTable.GetFormatName(38984));
            sysfold.ForeColor = Color.LightBlue;
            sysfold.ShortcutKeyDisplayString = StringTable.GetFormatName(39008);
            sysfold.ShowShortcutKeys = true;
            sysfold.Image = Resources.AssistFolder;

            foreach (var folder in folders)
            {
                // The map's current folder is skipped, so the submenu can end up empty when that
                // folder is the only candidate.
                if (map.Parent == folder)
                    continue;

                var item = new ToolStripMenuItem(folder.Name);
                item.ForeColor = Color.LightBlue;
                item.Click += (_, __) => SwitchMap(map, folder);
                sysfold.DropDownItems.Add(item);
            }

            yield return sysfold;
        }

        private void SwitchMap(MapEntity map, GuardedNodeList folder)
        {
            presenter.History.ExecuteAction(() => {
                // A map without a BoundItem parent moves its own parent node and has System
                // cleared. Otherwise the whole BoundItem moves and System is left unchanged.
                if (!(map.Parent is BoundItem))
                {
                    map.System = false;
                    // The node is removed before it is added, so it is never held by two parents
                    // at once.
                    map.Parent.Remove(map.GetParentNode());
                    folder.Add(map.GetParentNode());
                }
                else
                {
                    var bound = (BoundItem)map.Parent;
                    bound.Parent.Remove(bound);
                    folder.Add(bound);
                }
            }, string.Format(StringTable.GetFormatName(38812), map.Name, folder.Name), false, false);
            RefreshView();
        }

        private void SwitchMap2(MapEntity map)
        {
            presenter.History.ExecuteAction(() => {
                map.System = false;
                map.Parent.Remove(map.GetParentNode());
                RootEntry.Add(map.GetParentNode());
            }, string.Format(StringTable.GetFormatName(38872), map.Name), false, false);
            RefreshView();
        }

        private void RefreshView()
        {
            // The steps run in this order: the maps are re-attached to a new synchronizer over the
            // root and the document, then reconnected, and only then are the document and the tree
            // redrawn.
            presenter.Model.Maps.AttachTo(new TreeSynchronizer(RootEntry, presenter.Model.Controlled.Document));
            presenter.Model.Maps.ConnectControlled();
            presenter.Document.Redraw();
            presenter.RefreshTree();
        }

        public void Initialize(Action<KeyCombination, MapEntityCallback> registerHotkey)
        {
        }
    }
}

/*
 * Builds a colored drop-down menu of weighted groups for a map. When an entry is clicked, it runs
 * a copy command through the presenter's history and then rebinds and redraws the view.
 * EnumerateMenuItems asks the analyzer for weighted groups and turns each weight into a color
 * band. ApplyGroupAsync awaits the command before RefreshView runs. The presenter and analyzer are
 * set once in the constructor and shared by every member.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Addressing;
using App.Drawing;
using App.Graphing.ProjectModels;
using App.Pages;
using Blocks;
using Docking.Hotkeys;
using Docking.Items;
using Documents;
using DocumentViewer;
using SollaBex.Mod.Installer;
using MenuHotkeys;
using Elements2;
using Localization3;
using MapHotkeyHandlers;
using ParentRefs;
using SollaBex.MapMenus;
using SollaBex.Properties;
using ProjectWorkspace;
using TreeNodeCommands;

namespace GroupMenu
{
    public partial class ColoredGroupMenu : IExtension, IAsyncGroupProvider<MapMenu>
    {
        IEnumerable<ToolStripItem> IExtension.GetMenuItems(MapEntity map) => EnumerateMenuItems(map);

        private readonly DocumentPresenter presenter;

        private readonly GroupAnalyzerBase analyzer;

        public ColoredGroupMenu(DocumentPresenter presenter, GroupAnalyzerBase analyzer)
        {
            InitializeInstance(this);
            this.presenter = presenter;
            this.analyzer = analyzer;
        }

        public ArchiveEntry FirstItem()
        {
            // LINQ First throws if the document holds no ArchiveEntry, so RefreshView fails in
            // that case too.
            return ((IEnumerable)((DocumentModel2)((MapDocumentNode)presenter.Model).Controlled).Document).OfType<ArchiveEntry>().First();
        }

        public IEnumerable<ToolStripItem> EnumerateMenuItems(MapEntity map)
        {
            // Runs lazily, only when the caller enumerates. The list is materialized so its count
            // can be checked, and an empty result yields no menu item at all.
            List<Tuple<BoundItem, double>> groups = analyzer.GetWeightedItems(map).ToList();
            if (groups.Count <= 0)
            {
                yield break;
            }

            CheckableMenuItem assistItem = new CheckableMenuItem();
            assistItem.Text = StringTable.GetFormatName(39022);
            assistItem.Image = Resources.AssistGroup;
            assistItem.ForeColor = Color.Khaki;
            CheckableMenuItem menuRoot = assistItem;

            foreach (Tuple<BoundItem, Color> coloredGroup in groups.Select(ToColoredGroup))
            {
                // Each click handler captures this group, so it applies the group shown on its own
                // item.
                Tuple<BoundItem, Color> group = coloredGroup;
                CheckableMenuItem item = new CheckableMenuItem();
                item.ForeColor = group.Item2;
                item.Text = group.Item1.Name;
                item.Click += async (sender, e) => await ApplyGroupAsync(map, group.Item1);
                menuRoot.DropDownItems.Add(item);
            }

            yield return menuRoot;
        }

        /// <summary>
        /// Registers no hotkeys.
        /// </summary>
        public void Initialize(Action<KeyCombination, MapEntityCallback> registerHotkey)
        {
        }

        private async Task ApplyGroupAsync(MapEntity map, BoundItem mapGroup)
        {
            // Awaiting the command before refreshing makes the view show the copied group.
            await ((ProjectSession)presenter.History).RunCommandAsync(new TreeNodeCopyCommand(map, mapGroup), false);
            RefreshView();
        }

        private void RefreshView()
        {
            // Order matters. The page editor is attached to a fresh synchronizer over the first
            // archive entry and connected before the chart redraws and the tree refreshes.
            MapDocumentNode model = (MapDocumentNode)presenter.Model;
            ((PageEditor)model.Maps).AttachTo(new TreeSynchronizer(FirstItem(), (EntityCollection)((DocumentModel2)model.Controlled).Document));
            ((PageEditor)model.Maps).ConnectControlled();
            ((ChartBridge)presenter.Document).Redraw();
            presenter.RefreshTree();
        }

        private Tuple<BoundItem, Color> ToColoredGroup(Tuple<BoundItem, double> g)
        {
            return new Tuple<BoundItem, Color>(g.Item1, GetGroupColor(g.Item2));
        }

        /// <summary>
        /// Bands use strict less-than on the absolute deviation. For example, -20 becomes 20 and
        /// gives GreenYellow, exactly 15 also gives GreenYellow, 150 gives Orange, and 200 or more
        /// gives IndianRed.
        /// </summary>
        private Color GetGroupColor(double deviation)
        {
            deviation = Math.Abs(deviation);
            Color result;
            if (deviation < 15.0)
            {
                result = Color.LawnGreen;
            }
            else if (deviation < 30.0)
            {
                result = Color.GreenYellow;
            }
            else if (deviation < 100.0)
            {
                result = Color.Yellow;
            }
            else if (deviation < 200.0)
            {
                result = Color.Orange;
            }
            else
            {
                result = Color.IndianRed;
            }

            return result;
        }
        internal static void InitializeInstance(object a) { }
    }
}

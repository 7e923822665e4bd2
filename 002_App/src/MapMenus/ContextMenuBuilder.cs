using System;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using App.Graphing.Data;
using Contexts;
using DocumentViewer;
using Items;
using Localization3;
using Resources2;

namespace MapMenus
{
    public partial class ContextMenuBuilder
    {

        /// <summary>
        /// Source of the child collections that BuildMenu lists; they are read from the presenter,
        /// not from the node.
        /// </summary>
        private readonly DocumentPresenter container;

        /// <summary>
        /// Created once per builder; only its ButtonImages are read, at indexes 1, 3, 4 and 6, for
        /// item icons.
        /// </summary>
        private readonly PopupForm resources;
        private ContextMenuStrip contextMenu;
        private readonly MenuStrip menuStrip;

        private bool isOpen;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ContextMenuBuilder(DocumentPresenter presenter)
        {
            menuStrip = null;
            container = presenter;
            resources = new PopupForm();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildMenu(TreeNodeInfo node)
        {
            // One handler per call, so click events fired later still know which node and builder
            // they belong to.
            MapMenuHandler handler = new MapMenuHandler();
            handler.map = node;
            handler.owner = this;
            // The expand item is added only when GetSystemFlag is false for the node's Kind;
            // otherwise the menu starts with the children item.
            if (!GetSystemFlag(handler.map.Kind))
            {
                ToolStripMenuItem expandItem = new ToolStripMenuItem(StringTable.GetFormatName(29024), (Image)GetImageAt(GetImages(resources.ButtonImages), 1));
                SetForeColor(expandItem, GetLightGray());
                AddItem(GetToolStripItems(contextMenu), expandItem);
                AddClickHandler(expandItem, new EventHandler(handler.OnTreeExpanded));
            }

            // The child list comes from the presenter, so every node gets the same set of entries.
            NodeCollection[] children = (NodeCollection[])GetChildren(GetControlledValue(GetMaps(GetSubject(container))));
            // On null or empty the method returns early with no children submenu, but any expand
            // item already added stays in the menu.
            if (children == null || !children.Any())
                return;

            ToolStripMenuItem childrenItem = new ToolStripMenuItem(StringTable.GetFormatName(29072), (Image)GetImageAt(GetImages(resources.ButtonImages), 1));
            SetForeColor(childrenItem, GetLightGray());
            AddItem(GetToolStripItems(contextMenu), childrenItem);
            for (int index = 0; index < children.Length; index++)
            {
                // Each child gets its own binding holding that child, while all bindings share the
                // one handler, so a click updates with the right collection.
                ItemBinding binding = new ItemBinding();
                binding.expander = handler;
                binding.updateAction = children[index];
                ToolStripMenuItem childItem = new ToolStripMenuItem((string)GetNodeName(binding.updateAction));
                SetForeColor(childItem, GetLightBlue());
                AddItem(GetDropDownItems(childrenItem), childItem);
                AddClickHandler(childItem, new EventHandler(binding.OnTreeUpdated));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildSecondaryMenu(TreeNodeInfo node)
        {
            MenuStateUpdater updater = new MenuStateUpdater();
            updater.map = node;
            updater.Owner = this;

            ToolStripMenuItem parentItem = new ToolStripMenuItem(StringTable.GetFormatName(29118), (Image)GetImageAt(GetImages(resources.ButtonImages), 3));
            SetForeColor(parentItem, GetLightGreen());

            updater.menuSigned = new ToolStripMenuItem(StringTable.GetFormatName(29138), (Image)GetImageAt(GetImages(resources.ButtonImages), 6));
            SetCheckOnClick(updater.menuSigned, true);
            // The initial check state mirrors IsSigned on the object linked to the node's Kind, so
            // the menu reflects current state each time it is built.
            SetChecked(updater.menuSigned, IsSigned(GetLinkedObject(updater.map.Kind)));
            SetForeColor(updater.menuSigned, GetLightGray());
            AddClickHandler(updater.menuSigned, new EventHandler(updater.OnMenuStateChanged));
            AddItem(GetDropDownItems(parentItem), updater.menuSigned);

            ToolStripMenuItem menuSaveASCTPFile = new ToolStripMenuItem(StringTable.GetFormatName(29154), (Image)GetImageAt(GetImages(resources.ButtonImages), 4));
            SetForeColor(menuSaveASCTPFile, GetLightGray());
            AddClickHandler(menuSaveASCTPFile, new EventHandler(updater.OnRefresh));
            AddItem(GetDropDownItems(parentItem), menuSaveASCTPFile);

            ToolStripMenuItem searchItem = new ToolStripMenuItem(StringTable.GetFormatName(29186));
            SetForeColor(searchItem, GetLightGray());
            AddClickHandler(searchItem, new EventHandler(updater.OnValueSearch));
            AddItem(GetDropDownItems(parentItem), searchItem);

            // The parent is attached only after its three sub-items, so it appears complete with
            // its drop-down.
            AddItem(GetToolStripItems(contextMenu), parentItem);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool TryGetSeries(TreeNodeInfo node, out PageNavigator[] series)
        {
            series = null;
            return false;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double[] ToDoubleArray(PageNavigator navigator)
        {
            double[] d = null;
            // Length comes from GetItemList; an empty list yields an empty array.
            d = new double[GetSize(GetItemList(navigator))];
            for (int B = 0; B < d.Length; B++)
            {
                d[B] = ParseDouble(GetItemAt(GetItemList(navigator), B));
            }
            return d;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double[] ExtractValues(PageNavigator navigator)
        {
            double[] d = null;
            d = new double[GetSize(GetValues(navigator))];
            for (int B = 0; B < d.Length; B++)
            {
                d[B] = ParseDouble(GetItemAt(GetValues(navigator), B));
            }
            return d;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ValuesEqual(PageNavigator first, PageNavigator second)
        {
            // Both size checks run before any parsing, which also keeps the loops below from
            // indexing past the shorter arrays; for example, 3 items against 4 returns false at
            // once.
            if (GetSize(GetItemList(first)) != GetSize(GetItemList(second)))
            {
                return false;
            }
            if (GetSize(GetValues(first)) != GetSize(GetValues(second)))
            {
                return false;
            }

            double[] firstItems = ToDoubleArray(first);
            double[] secondItems = ToDoubleArray(second);
            for (int index = 0; index < firstItems.Length; index++)
            {
                // Comparison is exact, so 0.1+0.2 and 0.3 count as different, and a NaN on either
                // side makes the result false.
                if (firstItems[index] != secondItems[index])
                {
                    return false;
                }
            }

            // Values are checked only after all items matched; the first difference anywhere
            // returns false.
            double[] firstValues = ExtractValues(first);
            double[] secondValues = ExtractValues(second);
            for (int index = 0; index < firstValues.Length; index++)
            {
                if (firstValues[index] != secondValues[index])
                {
                    return false;
                }
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Color GetColorForValue(double value)
        {
            // Sign is dropped, so -20 and 20 share a band. The bands are [0,15) lawn green,
            // [15,30) low-range color, [30,100) yellow, [100,200) orange, and 200 and above indian
            // red; for example, -150 becomes 150 and returns orange.
            value = GetAbsoluteValue(value);
            if (value < 15d)
            {
                return GetLawnGreen();
            }
            if (value < 30d)
            {
                return GetLowRangeColor();
            }
            if (value < 100d)
            {
                return GetYellow();
            }
            if (value < 200d)
            {
                return GetOrange();
            }
            return GetIndianRed();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildToolsMenu(TreeNodeInfo node)
        {
            // Same pattern as the other builders: a per-call handler, one parent item holding one
            // serialize entry, added to the context menu last.
            SerializeHandler handler = new SerializeHandler();
            handler.map = node;
            handler.Owner = this;

            ToolStripMenuItem toolsItem = new ToolStripMenuItem(StringTable.GetFormatName(29222));
            SetForeColor(toolsItem, GetLightGray());

            ToolStripMenuItem serializeItem = new ToolStripMenuItem(StringTable.GetFormatName(29236));
            SetForeColor(serializeItem, GetLightBlue());
            AddClickHandler(serializeItem, new EventHandler(handler.OnSerialize));
            AddItem(GetDropDownItems(toolsItem), serializeItem);

            AddItem(GetToolStripItems(contextMenu), toolsItem);
        }
    }
}

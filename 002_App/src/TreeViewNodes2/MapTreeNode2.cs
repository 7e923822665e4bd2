/*
 * Builds a tree node for one map, labelled with the map's name and carrying a tooltip that
 * combines a localized caption with the sizes of the map's two page axes. The constructor does all
 * the work once, reading the map through static helpers that cast their object arguments and read
 * one member each, so an argument of the wrong type throws InvalidCastException. NodeType is not
 * virtual, so a derived class can only hide it.
 */
using System;
using System.Windows.Forms;
using Diagnostics2;
using Xml.Nodes;
using MapAccess;
using Localization2;
using Text.Rendering;
using App.Graphing.Data;
using App.Graphing.Addressing;
using Items3;

namespace TreeViewNodes2
{
    public class MapTreeNode2 : TreeNode, FolderNode, DialogHost
    {
        /// <summary>
        /// Held as object and cast back to PageNavigator by Map; it is assigned only in the
        /// constructor.
        /// </summary>
        private readonly object map;

        protected object customData;

        /// <summary>
        /// A map: its text is the map's name, its tooltip the name caption with the name and the
        /// map's column and row counts, one to a line. The tree is kept as the node's data.
        /// </summary>
        public MapTreeNode2(PageNavigator map, App.MapTree.EditableTreeView treeView)
        {
            InitializeNode();
            this.map = map;
            // The tree view is kept in a protected field that derived classes can reach.
            this.customData = treeView;
            // Name mirrors Text, so the node can be found by the map's name as a key in a
            // TreeNodeCollection.
            this.Text = (string)GetName(map);
            this.Name = this.Text;
            // Both the normal and the selected image use index 1 of the tree's image list.
            SetImageIndex(this, 1);
            SetSelectedImageIndex(this, 1);
            // The pieces are concatenated with no separator, so the caption runs straight into the
            // name; the Page axis size comes before the PendingPage axis size.
            SetToolTip(this, JoinText(new string[]
            {
                (string)FindItem(GetLanguage(SollaBex2.SollaBexLauncher.GetResources()[Indexing.ResourceIndex.Viewer]), LookupKey.NameCaption),
                this.Text,
                (string)GetNewLine(),
                GetCount(GetChild(map)).ToString(),
                (string)GetNewLine(),
                GetCount(GetParent(map)).ToString()
            }));
        }

        public PageNavigator Map
        {
            get
            {
                return (PageNavigator)this.map;
            }
        }

        public NodeKind.NodeKind NodeType
        {
            get
            {
                return NodeKind.NodeKind.Map;
            }
        }

        internal static bool ReturnTrue()
        {
            return true;
        }

        internal static bool ReturnFalse()
        {
            return false;
        }

        internal static void InitializeNode()
        {
            Bootstrapper.Initialize();
        }

        internal static object GetName(object obj)
        {
            return ((DataRecord)obj).Name;
        }

        internal static object GetChild(object obj)
        {
            return ((PageNavigator)obj).Page;
        }

        internal static int GetCount(object obj)
        {
            return ((Axis)obj).Size;
        }

        internal static object FormatText(object obj, object obj2)
        {
            return string.Format((string)obj, obj2);
        }

        internal static object GetParent(object obj)
        {
            return ((PageNavigator)obj).PendingPage;
        }

        internal static object JoinText(object obj)
        {
            return string.Concat((string[])obj);
        }

        internal static void SetImageIndex(object obj, int num)
        {
            ((TreeNode)obj).ImageIndex = num;
        }

        internal static void SetSelectedImageIndex(object obj, int num)
        {
            ((TreeNode)obj).SelectedImageIndex = num;
        }

        internal static object GetLanguage(object obj)
        {
            return ((ViewerSettings)obj).Language;
        }

        internal static object FindItem(object obj, LookupKey key)
        {
            return ((LanguageInfo)obj).GetHintMessage(key);
        }

        /// <summary>
        /// Environment.NewLine is the platform's line break, such as "\r\n" on Windows.
        /// </summary>
        internal static object GetNewLine()
        {
            return Environment.NewLine;
        }

        internal static void SetToolTip(object obj, object obj2)
        {
            ((TreeNode)obj).ToolTipText = (string)obj2;
        }
    }
}

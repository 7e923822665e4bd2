using System.Windows.Forms;
using Diagnostics2;
using Xml.Nodes;
using MapAccess;
using App.Graphing.Data;
using App.Graphing.Addressing;
using Items3;

namespace TreeViewLeaves
{
    /// <summary>
    /// Leaf node for a single map entry. It reuses the map storage of the base node.
    /// </summary>
    public class MapLeafNode : TreeViewNodes2.MapTreeNode2, FolderNode, DialogHost
    {
        /// <summary>
        /// This hides the base property instead of overriding it. A reference typed as MapTreeNode2
        /// still reports Map, not Leaf.
        /// </summary>
        /// <summary>
        /// A map inside a group of bound maps; it is labelled like a map node.
        /// </summary>
        public MapLeafNode(PageNavigator map, App.MapTree.EditableTreeView treeView) : base(map, treeView)
        {
            InitializeLeaf();
        }

        public new NodeKind.NodeKind NodeType
        {
            get
            {
                return NodeKind.NodeKind.Leaf;
            }
        }

        internal static void InitializeLeaf()
        {
            Bootstrapper.Initialize();
        }

        internal static int GetLeafAddress(object obj)
        {
            return ((DataRecord)obj).Address;
        }

        /// <summary>
        /// Formats with one value, so the label text may use only placeholder {0}.
        /// </summary>
        internal static object FormatLabel(object obj, object obj2)
        {
            return string.Format((string)obj, obj2);
        }

        internal static object GetLeafChild(object obj)
        {
            return ((PageNavigator)obj).Page;
        }

        internal static int GetLeafCount(object obj)
        {
            return ((Axis)obj).Size;
        }

        internal static object GetLeafParent(object obj)
        {
            return ((PageNavigator)obj).PendingPage;
        }

        internal static object JoinLeafText(object obj)
        {
            return string.Concat((string[])obj);
        }

        /// <summary>
        /// Sets the visible label, and the string cast throws if a non-string is passed.
        /// </summary>
        internal static void SetLeafText(object obj, object obj2)
        {
            ((TreeNode)obj).Text = (string)obj2;
        }

        internal static bool ReturnLeafTrue()
        {
            return true;
        }

        internal static bool ReturnLeafFalse()
        {
            return false;
        }
    }
}

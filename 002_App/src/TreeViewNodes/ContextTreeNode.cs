/*
 * Shows a NodeCollection group as a tree node and keeps the group and the node's children in step.
 * PopulateChildren rebuilds every child from the group's entries. CreateBinding and
 * CreateChildBinding each add one entry to the group and then add a matching child node. Entries
 * whose type is not the default ElementType become ProjectTreeNode children with the tree's
 * ExpandOnDrag menu; the rest become MapTreeNode2 children built from the record's navigator, with
 * the NodeFilter menu. Both fields are stored as object and cast on each use, and the static
 * helpers at the end each wrap a single cast and call.
 */
namespace TreeViewNodes {
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using App.Graphing.Addressing;
    using App.Graphing.Data;
    using App.MapTree;
    using App.Navigation;
    using Xml.Nodes;
    using MapTreeEntries;
    using MapTreeElementKinds;
    using DocumentModel;
    using Items;
    using NodeKind;
    using Text.Rendering;
    using TreeViewNodes2;

    public partial class ContextTreeNode : TreeNode, FolderNode {

        /// <summary>
        /// Held as object and cast to NodeCollection at every use, so a value of another type
        /// throws InvalidCastException on the first call that reads it.
        /// </summary>
        private readonly object group;
        /// <summary>
        /// Cast to EditableTreeView wherever it is used; it supplies the context menus and is
        /// handed to each child node it creates.
        /// </summary>
        private readonly object treeView;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NodeCollection GetParentGroup()
        {
            return (NodeCollection) this.group;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ProjectTreeNode CreateBinding(DocumentNode document)
        {
            var tree = (EditableTreeView) this.treeView;
            var node = new ProjectTreeNode(document, tree);
            // The entry goes into the group before the child node is added, so the data and the
            // tree both hold it by the time the node is returned.
            AddEntry(this.group, document);
            node.ContextMenuStrip = tree.ExpandOnDrag;
            this.Nodes.Add(node);
            // Expanding after the add makes the new child visible at once.
            this.Expand();
            // Both image indexes are reset to 0 here, but CreateChildBinding leaves them as they
            // are.
            this.ImageIndex = 0;
            this.SelectedImageIndex = 0;
            return node;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MapTreeNode2 CreateChildBinding(DataRecord record)
        {
            var tree = (EditableTreeView) this.treeView;
            // The child wraps the record's navigator, not the record: GetItemHandle calls
            // GetNavigator, and the result is cast to PageNavigator.
            var node = new MapTreeNode2((PageNavigator) GetItemHandle(record), tree);
            AddEntry(this.group, record);
            node.ContextMenuStrip = tree.NodeFilter;
            this.Nodes.Add(node);
            this.Expand();
            return node;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetNameFrom(ChildView entry)
        {
            // Renames the whole group from the entry's name; the entry itself is not changed.
            this.GetParentGroup().ApplyName(entry.Name);
        }

        public NodeKind NodeType {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return default(NodeKind);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void PopulateChildren()
        {
            var tree = (EditableTreeView) this.treeView;
            // Clearing first means repeated calls leave one node per entry instead of piling up
            // duplicates.
            this.Nodes.Clear();
            // The count is read again on every pass; an empty group skips the loop and leaves
            // Nodes empty.
            for (int index = 0; index < GetCount(this.group); index++)
            {
                var entry = (ChildView) GetItemAt(this.group, index);
                // An entry whose Type equals default(ElementType) takes the else branch and
                // becomes a map node.
                if (GetEntryType(entry) != default(ElementType))
                {
                    // The `as` cast passes null to the constructor when the entry is not a
                    // DocumentNode.
                    var projectNode = new ProjectTreeNode((object) entry as DocumentNode, tree);
                    // Unlike CreateBinding, the rebuild loads each project node's own children
                    // right away.
                    projectNode.LoadChildren();
                    projectNode.ContextMenuStrip = tree.ExpandOnDrag;
                    this.Nodes.Add(projectNode);
                }
                else
                {
                    var mapNode = new MapTreeNode2((PageNavigator) GetItemHandle((object) entry as DataRecord), tree);
                    mapNode.ContextMenuStrip = tree.NodeFilter;
                    this.Nodes.Add(mapNode);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysTrue() => true;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysFalse() => false;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void FlushDiagnostics()
        {
            // Only forwards to Diagnostics2.Bootstrapper.Initialize.
            Diagnostics2.Bootstrapper.Initialize();
        }

        /// <summary>
        /// Each helper below casts its object arguments to the expected type and performs one call
        /// or property access, so a wrong type throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGroupName(object a) => ((NodeCollection) a).Name;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLanguage(object a) => ((Localization2.ViewerSettings) a).Language;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object Resolve(object a, LookupKey b) => ((LanguageInfo) a).GetHintMessage(b);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object JoinStrings(object a, object b, object c) => System.String.Concat((string) a, (string) b, (string) c);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetToolTip(object a, object b) => ((TreeNode) a).ToolTipText = (string) b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddEntry(object a, object b) => ((NodeCollection) a).AddEntry((ChildView) b);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetContextMenu(object a, object b) => ((TreeNode) a).ContextMenuStrip = (ContextMenuStrip) b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetChildNodes(object a) => ((TreeNode) a).Nodes;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int AddChildNode(object a, object b) => ((TreeNodeCollection) a).Add((TreeNode) b);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ExpandNode(object a) => ((TreeNode) a).Expand();
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetImageIndex(object a, int b) => ((TreeNode) a).ImageIndex = b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSelectedImageIndex(object a, int b) => ((TreeNode) a).SelectedImageIndex = b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetItemHandle(object a) => ((DataRecord) a).GetNavigator();
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEntryName(object a) => ((ChildView) a).Name;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGroupName(object a, object b) => ((NodeCollection) a).ApplyName((string) b);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearChildNodes(object a) => ((TreeNodeCollection) a).Clear();
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ElementType GetEntryType(object a) => ((ChildView) a).Type;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Refresh(object a) => ((ProjectTreeNode) a).LoadChildren();
        /// <summary>
        /// Supplies the loop bound that PopulateChildren uses.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetCount(object a) => ((NodeCollection) a).CountNodes();
    }
}

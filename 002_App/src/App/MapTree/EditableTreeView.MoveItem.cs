/*
 * Moves a tree item to a new parent by detaching it and attaching it either directly under the
 * root or under the first root-level folder whose text matches the collection's name, then
 * re-sorts and prunes the tree.
 */
namespace App.MapTree {
    using System;
    using System.Collections;
    using System.Windows.Forms;
    using App.Navigation;
    using Xml.Nodes;
    using Items;
    using Localization3;
    using TreeViewNodes;

    public partial class EditableTreeView : TreeView {
        private void VisitNodes(ProjectTreeNode item, NodeCollection collection) {
            RemoveNode(item);
            // A collection name equal to this string-table entry sends the item straight to the
            // root.
            bool toFolder = !AreStringsEqual(GetName(collection), StringTable.GetFormatName(44382));
            if (!toFolder) {
                AddNode(GetChildNodes(rootNode), item);
            } else {
                // Only the root's direct children are searched, so nested folders never match; if
                // none matches, the removed item is not re-added.
                IEnumerator enumerator = (IEnumerator)GetNodeEnumerator(GetChildNodes(rootNode));
                try {
                    while (MoveToNext(enumerator)) {
                        TreeNode node = (TreeNode)GetCurrent(enumerator);
                        if (GetNodeKind(node as FolderNode) != NodeKind.NodeKind.Folder) {
                            continue;
                        }
                        if (!AreStringsEqual(GetNodeText(node as ContextTreeNode), GetName(collection))) {
                            continue;
                        }
                        AddNode(GetChildNodes(node), item);
                        break;
                    }
                }
                finally {
                    // Runs even when the loop exits early through break.
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null) DisposeEnumerator(disposable);
                }
            }
            // Sorting runs after insertion so the moved item lands in order.
            SortNodes(this);
            PruneNodes();
        }
    }
}

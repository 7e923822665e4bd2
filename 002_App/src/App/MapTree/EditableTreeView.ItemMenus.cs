/*
 * Handles the tree's item menu actions: loading through a selection dialog, deleting, editing,
 * removing, renaming and refreshing. Delete, edit and remove first ask a Yes/No question whose
 * text comes from the viewer settings in the launcher's resources, and they stop on any answer
 * other than Yes. Once one of these actions has gone through, it raises editRequested. The dialogs
 * and forms are kept in the fields cancelHandler, hoverExpandTimer and contextMenu, and a new one
 * is built only when the field is null or its object is disposed. For this reason, each handler
 * resets the old subscriptions before it attaches its own.
 */
using System;
using System.Windows.Forms;

namespace App.MapTree {
    public partial class EditableTreeView : System.Windows.Forms.TreeView {
        void HandleNodeLoad(object a, System.EventArgs b) {
            // A cached dialog is reused unless it is missing or disposed. A new one is built with
            // this tree passed in.
            bool reuse = this.cancelHandler != null && !GetIsDisposed(this.cancelHandler);
            if(!reuse) {
                this.cancelHandler = new ComboSelectionDialog.SelectionDialog(this);
            }
            // ProcessEditRequest drops the subscription once it has run, so the edit handler is
            // subscribed on every load, after dropping one that a cancelled load left.
            ExecuteHandler(this.cancelHandler);
            SubscribeClickHandler(this.cancelHandler, new ComboSelectionDialog.SelectionDialog.SelectionHandler(ProcessEditRequest));
            ShowControl(this.cancelHandler);
        }
        void HandleDeleteClick(object a, System.EventArgs b) {
            var dialogResult = ShowMessageBox(ResolveValue(GetLanguage((object)SollaBex2.SollaBexLauncher.GetResources()[Indexing.ResourceIndex.Viewer] as Localization2.ViewerSettings), Enumerations.WarningCode.DeleteConfirm), Localization3.StringTable.GetFormatName(45748), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
            if(dialogResult != System.Windows.Forms.DialogResult.Yes) {
                return;
            }
            try {
                var node = (App.Navigation.ProjectTreeNode)GetSelectedNode(this);
                // The name taken from the parent context node's value is compared with a
                // string-table entry. When they differ, the item is detached from that parent and
                // the selected node is removed. When they match, the item goes back into
                // dataSource and the node is removed from the root's children.
                if(!AreStringsEqual(GetName(GetNextValue2(GetNodeParent(node) as TreeViewNodes.ContextTreeNode)), Localization3.StringTable.GetFormatName(45772))) {
                    var proj = (TreeViewNodes.ContextTreeNode)GetNodeParent(node);
                    DetachNode(proj, GetInnerItem(node));
                    RemoveNode(GetSelectedNode(this));
                } else {
                    InsertNodeItem(this.dataSource, GetInnerItem(node));
                    RemoveTreeNode(GetChildNodes(this.rootNode), GetSelectedNode(this));
                }
            } catch(System.NullReferenceException) {
            }
            // This is also reached after a NullReferenceException in the try block, because that
            // exception is caught and ignored.
            if(this.editRequested != null) {
                RaiseEvent(this.editRequested, this, null);
            }
        }
        void HandleEditClick(object a, System.EventArgs b) {
            // Without a provider there is no source for the navigator, so the user is not asked
            // anything and nothing changes.
            if(GetProvider() == null) {
                return;
            }
            var dialogResult = ShowMessageBox(ResolveValue(GetLanguage((object)SollaBex2.SollaBexLauncher.GetResources()[Indexing.ResourceIndex.Viewer] as Localization2.ViewerSettings), Enumerations.WarningCode.EditConfirm), Localization3.StringTable.GetFormatName(45784), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
            if(dialogResult != System.Windows.Forms.DialogResult.Yes) {
                return;
            }
            // The new navigator is built by passing the provider's source, cast to PageNavigator,
            // to its constructor.
            var navigator = new App.Graphing.Data.PageNavigator((App.Graphing.Data.PageNavigator)GetSource(GetProvider()));
            try {
                var node = (System.Windows.Forms.TreeNode)GetSelectedNode(this);
                // The parent's kind chooses the action. A Folder parent adds the navigator under
                // the node's item name, and a Project parent swaps the mapped object within the
                // project's item. For any other kind nothing is changed, but editRequested is
                // still raised.
                if(GetNodeKind(GetNodeParent(node) as Xml.Nodes.FolderNode) == NodeKind.NodeKind.Folder) {
                    AddNamedNode(GetNextValue2(GetNodeParent(node) as TreeViewNodes.ContextTreeNode), GetItemName(GetMappedObject((object)node as TreeViewNodes2.MapTreeNode2)), navigator);
                } else if(GetNodeKind(GetNodeParent(node) as Xml.Nodes.FolderNode) == NodeKind.NodeKind.Project) {
                    SwapItems(GetInnerItem(GetNodeParent(node) as App.Navigation.ProjectTreeNode), GetMappedObject((object)node as TreeViewNodes2.MapTreeNode2), navigator);
                }
                node = new TreeViewNodes2.MapTreeNode2(navigator, this);
                if(this.editRequested != null) {
                    RaiseEvent(this.editRequested, this, null);
                }
            } catch(Diagnostics.LocalizedException e) {
                // A LocalizedException from the add or the swap is shown as a warning, and
                // editRequested is then skipped.
                ShowMessageBox(GetExceptionMessage(e), Localization3.StringTable.GetFormatName(45808), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        }
        void HandleNodeRemove(object a, System.EventArgs b) {
            var dialogResult = ShowMessageBox(ResolveValue(GetLanguage((object)SollaBex2.SollaBexLauncher.GetResources()[Indexing.ResourceIndex.Viewer] as Localization2.ViewerSettings), Enumerations.WarningCode.RemoveConfirm), Localization3.StringTable.GetFormatName(45832), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
            if(dialogResult != System.Windows.Forms.DialogResult.Yes) {
                return;
            }
            System.Windows.Forms.TreeNode node;
            // A selected leaf is removed through the document behind its parent project, and that
            // document must keep at least one item. For example, a count of 1 shows the warning
            // and removes nothing, while a count of 2 processes the item and removes the node.
            if(GetNodeKind(GetSelectedNode(this) as Xml.Nodes.FolderNode) == NodeKind.NodeKind.Leaf) {
                node = (TreeViewLeaves.MapLeafNode)GetSelectedNode(this);
                var document = (DocumentModel.DocumentNode)GetInnerItem(GetNodeParent(node) as App.Navigation.ProjectTreeNode);
                if(GetItemCount(document) <= 1) {
                    ShowMessageBox(Localization3.StringTable.GetFormatName(45856), Localization3.StringTable.GetFormatName(45970), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                } else {
                    ProcessItem(document, GetMappedObject((object)node as TreeViewLeaves.MapLeafNode));
                    RemoveNode(node);
                }
            } else {
                node = (TreeViewNodes2.MapTreeNode2)GetSelectedNode(this);
                // The parent's name is checked against a string-table entry, just as in delete.
                // This decides whether the item is detached from its parent or looked up by name
                // in dataSource.
                if(!AreStringsEqual(GetName(GetNextValue2(GetNodeParent(node) as TreeViewNodes.ContextTreeNode)), Localization3.StringTable.GetFormatName(45994))) {
                    var parent = (TreeViewNodes.ContextTreeNode)GetNodeParent(node);
                    // The node's kind decides which type is used to get its mapped object:
                    // MapTreeNode2 for non-leaves and MapLeafNode for leaves. An "as" cast to the
                    // wrong type would yield null.
                    if(GetNodeKind((object)node as Xml.Nodes.FolderNode) != NodeKind.NodeKind.Leaf) {
                        DetachNode(parent, GetMappedObject((object)node as TreeViewNodes2.MapTreeNode2));
                    } else {
                        DetachNode(parent, GetMappedObject((object)node as TreeViewLeaves.MapLeafNode));
                    }
                    RemoveNode(node);
                } else {
                    if(GetNodeKind((object)node as Xml.Nodes.FolderNode) != NodeKind.NodeKind.Leaf) {
                        // The item is selected in dataSource by name, and the node that was
                        // selected in the tree is then removed from the root's children.
                        SelectByName(this.dataSource, GetItemName(GetMappedObject((object)node as TreeViewNodes2.MapTreeNode2)));
                    } else {
                        SelectByName(this.dataSource, GetItemName(GetMappedObject((object)node as TreeViewLeaves.MapLeafNode)));
                    }
                    RemoveTreeNode(GetChildNodes(this.rootNode), GetSelectedNode(this));
                }
            }
            // This is raised after either branch, including when the single-item warning blocked
            // the removal.
            if(this.editRequested != null) {
                RaiseEvent(this.editRequested, this, null);
            }
        }
        void HandleAddClick(object a, System.EventArgs b) {
            // The rename context belongs to this tree. The item it edits must be a DocumentNode,
            // otherwise the cast throws.
            var dlg = new EditableTreeView.ItemRenameContext();
            dlg.Owner = this;
            bool reuse = this.hoverExpandTimer != null && !GetIsDisposed(this.hoverExpandTimer);
            if(!reuse) {
                this.hoverExpandTimer = new SelectionDialog.SelectionForm();
            }
            dlg.toEdit = (DocumentModel.DocumentNode)GetInnerItem(GetSelectedNode(this) as App.Navigation.ProjectTreeNode);
            // The form is shared with Add (CommitLabelChange stays subscribed after its run), so its
            // handlers are dropped before this rename context's handler is attached.
            RefreshState(this.hoverExpandTimer);
            AddChangeHandler(this.hoverExpandTimer, new SelectionDialog.SelectionForm.ItemSelectedHandler(dlg.RenameGroup));
            // The shared form is filled with the document's entry name and its current state. This
            // handler does not call ShowControl on it.
            SetNamedState(this.hoverExpandTimer, GetEntryName(dlg.toEdit), GetCurrentState(dlg.toEdit));
        }
        void HandleRefresh(object a, System.EventArgs b) {
            // The node selection form is kept for reuse. ApplyEdit drops its subscription once it
            // has run, so it is attached on every refresh after dropping one that a cancelled
            // refresh left; ProcessNodeEdit is never dropped and is attached once.
            bool reuse = this.contextMenu != null && !GetIsDisposed(this.contextMenu);
            if(!reuse) {
                this.contextMenu = new NodeSelection.NodeSelectionForm(this);
                // ProcessNodeEdit is attached only when a new form is built, so a reused form
                // keeps a single subscription.
                AttachRefreshHandler(this.contextMenu, new NodeSelection.NodeSelectionForm.NodeParentSelectedHandler(ProcessNodeEdit));
            }
            NotifyChanged(this.contextMenu);
            AttachUpdateHandler(this.contextMenu, new NodeSelection.NodeSelectionForm.NodeSelectedHandler(ApplyEdit));
            // The form is shown only after both handlers are in place, so a selection made in it
            // reaches ApplyEdit.
            ShowControl(this.contextMenu);
        }
    }
}

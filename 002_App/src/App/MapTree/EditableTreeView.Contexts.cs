/*
 * Nested context classes each hold an Owner tree view plus the state one edit needs, and apply it
 * by casting the owner's dataSource to a node collection or tree synchronizer. Some link a map or
 * document into a folder and then update the owner's child nodes. One renames a group and
 * refreshes the selected node's text and tooltip. The largest applies an edit dialog's result to a
 * page item and adds tree nodes according to the dialog's view mode. Owner and the other fields
 * must be set before a method is called, since each method dereferences them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace App.MapTree
{
    public partial class EditableTreeView : TreeView
    {

        partial class MapApplyContext
        {
            public void ApplyToMap() { ((Items.NodeCollection)Owner.dataSource).AddEntry(maps); }
        }
        class AdapterHolder
        {
            public EditableTreeView Owner;
            public App.Graphing.Addressing.DataRecord mapAdapter;
            /// <summary>
            /// The map entity gets a document link to the project's document as its parent before
            /// the record is added to the data source, so the entry arrives already linked. This
            /// requires Owner.provider to be a project presenter whose project is a DocumentModel2.
            /// </summary>
            public void AttachMapDocument() { ((global::Addressing.MapEntity)mapAdapter.GetInnerHandle()).SetParentNode(new Nodes.DocumentLink((global::Addressing.MapEntity)mapAdapter.GetInnerHandle(), (Documents.EntityCollection)((App.Graphing.ProjectModels.DocumentModel2)((App.Graphing.Projects.ProjectPresenter)Owner.provider).Project).Document)); ((Items.NodeCollection)Owner.dataSource).AddEntry(mapAdapter); }
        }
        class NodeHolder
        {
            public EditableTreeView Owner;
            public TreeNode node;
            public Items.NodeCollection Target;
            /// <summary>
            /// The node must be a MapTreeNode2; any other node makes the "as" cast null and the Map
            /// access throws.
            /// </summary>
            public void MoveNodeToFolder() { ((ParentRefs.TreeSynchronizer)Owner.dataSource).Link((node as TreeViewNodes2.MapTreeNode2).Map, Target); }
        }
        class FolderSyncContext
        {
            public EditableTreeView Owner;
            public TreeNode node;
            public Items.NodeCollection mapTreeFolderAdapter;
            public DocumentModel.DocumentNode groupAdapter;
            /// <summary>
            /// When TryLink returns false the method returns early, so the child tree nodes are
            /// synced only after a successful link.
            /// </summary>
            public void SyncNodeGroup() { if (((ParentRefs.TreeSynchronizer)Owner.dataSource).TryLink((node as TreeViewNodes2.MapTreeNode2).Map, groupAdapter) == false) return; Owner.SyncChildNodes(node, mapTreeFolderAdapter, groupAdapter);
            }
        }
        class FolderHolder
        {
            public EditableTreeView Owner;
            public App.Navigation.ProjectTreeNode node;
            public Items.NodeCollection folder;
            /// <summary>
            /// VisitNodes runs only if TryAttach succeeds; otherwise the tree is left as it was.
            /// </summary>
            public void RemoveFromFolder() { if (((ParentRefs.TreeSynchronizer)Owner.dataSource).TryAttach(node.Document, folder) == false) return; Owner.VisitNodes(node, folder); }
        }
        class ItemRenameContext
        {
            public DocumentModel.DocumentNode toEdit;
            public EditableTreeView Owner;
            public void RenameGroup(string name, Actions.ItemKind type)
            {
                // Kind and name are set on the model first, because the node text and tooltip
                // below are built from toEdit.
                toEdit.SetKind(type);
                toEdit.Name = name;
                // The displayed text is the new name, then the kind description, wrapped between
                // two localized strings.
                Owner.SelectedNode.Text = name + Localization3.StringTable.GetFormatName(46084) + App.Navigation.ProjectTreeNode.DescribeKind(toEdit) + Localization3.StringTable.GetFormatName(46090);
                Owner.SelectedNode.ToolTipText = (string)App.Navigation.ProjectTreeNode.BuildToolTip(toEdit);
                Owner.hoverExpandTimer.ClearSelectionHandler();
                // Listeners get the owner as sender and null event arguments.
                if (Owner.editRequested != null) Owner.editRequested(Owner, null);
            }
        }
        partial class DelegateInvokers
        {
            public App.Graphing.Data.PageNavigator TargetItem;
            public EditableTreeView Owner;
            public Charting.AddressRulerControl editor;
            /// <summary>
            /// cols and rows size both the page and the pending page and also become the owner's
            /// client size. The item's data format is copied from the editor handler's current
            /// state before any mode-specific node changes.
            /// </summary>
            public void EditItem(string text, int cols, int rows, SollaBexUi.TunerForm.UpdateInfo info)
            {
                try
                {
                    TargetItem.Name = text;
                    TargetItem.Page.SetSize(cols);
                    TargetItem.PendingPage.SetSize(rows);
                    AssignItem(TargetItem, new App.Graphing.Formatting.DataFormatAdapter(new SollaBex.Core.Metadata.DataFormat((SollaBex.Core.Metadata.DataFormat)GetItemValue(((DumpViewCursors.ControlInvokerBase)editor.GetHandler()).CurrentState))));
                    Owner.clientSize.Width = cols;
                    Owner.clientSize.Height = rows;
                    // In Item mode the name assigned from text above is overwritten with a
                    // localized string.
                    if (info.Mode == SollaBexUi.TunerForm.ViewMode.Item) TargetItem.Name = Localization3.StringTable.GetFormatName(46096);
                    var groupNode = Owner.ResolveGroupAdapter(TargetItem);
                    var callback = new EditorCallback();
                    callback.Context = this;
                    switch (info.Mode)
                    {
                        case SollaBexUi.TunerForm.ViewMode.Group:
                            // Group mode loads a folder's children only when the reference differs
                            // from a localized name, and only if a folder with that name is found.
                            if (IsNameDifferent(info.Reference, Localization3.StringTable.GetFormatName(46118)))
                            {
                                var folder = (Items.NodeCollection)FindByName(Owner.dataSource, info.Reference);
                                if (folder != null) Owner.LoadChildNodes(groupNode, folder);
                            }
                            break;
                        case SollaBexUi.TunerForm.ViewMode.Item:
                            var fold = (Items.NodeCollection)Owner.dataSource;
                            callback.TargetName = info.Reference;
                            if (NameContains(info.Reference, Localization3.StringTable.GetFormatName(46130)))
                            {
                                // A reference that splits into at least two parts is read as
                                // folder name in url[0] and item name in url[1]. If no folder has
                                // that name, fold is null, item stays null and no node is added.
                                var url = (string[])SplitText(info.Reference, new string[] { Localization3.StringTable.GetFormatName(46138) }, StringSplitOptions.RemoveEmptyEntries);
                                if (url.Length > 1)
                                {
                                    callback.TargetName = url[1];
                                    fold = (Items.NodeCollection)FindByName(Owner.dataSource, url[0]);
                                }
                            }
                            var item = fold == null ? null : ((IEnumerable)GetChildren(fold)).Cast<DocumentModel.DocumentNode>().FirstOrDefault(callback.MatchesName);
                            if (IsNodeNotNull(item, null)) Owner.AddNodeToGroup(groupNode, fold, item);
                            break;
                        case SollaBexUi.TunerForm.ViewMode.Text:
                            Owner.AddNode(text, info.Kind, groupNode);
                            break;
                    }

                    // Together with the call in finally, a successful edit raises editRequested
                    // twice.
                    if (Owner.editRequested != null) RaiseEvent(Owner.editRequested, Owner, null);
                }
                catch (Diagnostics.LocalizedException ex)
                {
                    // Only LocalizedException is caught and shown as a warning; other exceptions
                    // pass on after the finally block runs.
                    ShowMessage(GetExceptionMessage(ex), Localization3.StringTable.GetFormatName(46146), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                finally
                {
                    // Refresh and commit run whether or not the edit failed.
                    RefreshItem(editor.GetHandler());
                    CommitItem(Owner.editorSession);
                    if (Owner.editRequested != null) RaiseEvent(Owner.editRequested, Owner, null);
                }
            }
        }
    }
}

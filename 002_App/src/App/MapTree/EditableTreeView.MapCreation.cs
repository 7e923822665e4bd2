/*
 * Connects the tree's commands to dialog forms that the tree keeps in fields and reuses. A field's
 * form is created only when the field is null or its form has been disposed. Each handler builds a
 * small state object that holds the tree and a copy of the provider's PageNavigator. It attaches
 * one of that object's methods as the form's callback, then passes the form a start and end size
 * taken from the navigator. CreateNode also builds a new navigator from a ruler and the client
 * size, and opens a new TunerForm for it. Deleting a node needs a Yes answer, and afterwards
 * editRequested is raised.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Actions;
using App.Drawing;
using App.Graphing.Data;
using App.Graphing.Formatting;
using App.Navigation;
using AssistHost;
using Charting;
using MapAccess;
using DocumentModel;
using Enumerations;
using GridBinding;
using Indexing;
using Lists3;
using Localization2;
using Localization3;
using ParentRefs;
using PasswordDialog;
using SollaBex2;
using SollaBexUi;
using SelectionDialog;
using SettingsDialog;
using TreeViewNodes;
using TreeViewNodes2;
using Wrappers2;

namespace App.MapTree
{
    public partial class EditableTreeView : TreeView
    {
        /// <summary>
        /// Returns null before building anything when GetProvider() is null. Otherwise the new
        /// navigator is set up from the ruler: its format is copied from the ruler's current entry,
        /// its range bounds come from the ruler's minimum and maximum, and its sizes come from
        /// clientSize. invokers keeps the ruler, the tree and the navigator, so the EditItem
        /// callback later works on this navigator.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PageNavigator CreateNode(AddressRulerControl ruler, int address, ChartBridge bridge)
        {
            DelegateInvokers invokers = new DelegateInvokers();
            invokers.editor = ruler;
            invokers.Owner = this;
            if (GetProvider() == null)
                return null;

            PageNavigator navigator = new PageNavigator();
            SetAddress(navigator, address);
            ProcessRequest(navigator, new DataFormatAdapter((DataFormatAdapter)GetNextValue(GetCurrentEntry(invokers.editor))));
            ApplyOperation(navigator, new ListAdapter(clientSize.Width));
            // RangeAdapter takes the height first, then the address, then the width, which is a
            // different order from ListAdapter, which takes only the width.
            ApplyChange(navigator, new RangeAdapter(clientSize.Height, address, clientSize.Width));
            SetRangeStart(navigator, GetMinimum(invokers.editor));
            SetRangeEnd(navigator, GetMaximum(invokers.editor));
            invokers.TargetItem = navigator;

            SetDocument(invokers.TargetItem, GetDocument(dataSource));
            AttachDocument(GetCurrentEntry(invokers.editor), invokers.TargetItem);
            // A new TunerForm replaces editorSession on every call. dataSource must be a
            // TreeSynchronizer, or this cast throws InvalidCastException.
            editorSession = new TunerForm((AssistManager)GetSnapshot(GetIndicatorStyle()), invokers.editor, invokers.TargetItem, (TreeSynchronizer)dataSource);
            ResetState(editorSession);
            ApplyState(editorSession, bridge);
            QueueOperation(editorSession, GetNextItem2(GetContent(GetProject(provider))));
            AddCompletedHandler(editorSession, new TunerForm.RowUpdateHandler(invokers.EditItem));
            // The tuner's range is the size value of the navigator's next item paired with that of
            // its final item.
            SetRange(editorSession, GetSizeValue(GetNextItem(invokers.TargetItem)), GetSizeValue(GetFinalValue(invokers.TargetItem)));
            return invokers.TargetItem;
        }

        /// <summary>
        /// Works on a copy of the provider's source navigator, so whatever state.ApplyEdit does
        /// happens to the copy, not the provider's own instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnNodeLoad(object sender, EventArgs e)
        {
            ActionState state = new ActionState();
            state.Tree = this;
            if (GetProvider() == null)
                return;

            state.Target = new PageNavigator((PageNavigator)GetSource(GetProvider()));
            // Only a missing or disposed settings form is replaced. Otherwise the existing one is
            // reused.
            if (autoScrollEnabled == null || GetIsDisposed(autoScrollEnabled))
                autoScrollEnabled = new SettingsForm((AssistManager)GetSnapshot(GetIndicatorStyle()), null, null);
            ClearPending(autoScrollEnabled);
            AddCommandHandler(autoScrollEnabled, new SettingsForm.GridSizeHandler(state.ApplyEdit));
            MoveTo(autoScrollEnabled, GetSizeValue(GetNextItem(state.Target)), GetSizeValue(GetFinalValue(state.Target)));
        }

        /// <summary>
        /// Same setup as OnNodeLoad, but the range comes from the first child of the selected group
        /// when the group has one. With no child, the provider navigator's range is kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnBeforeSelect(object sender, EventArgs e)
        {
            NodeState state = new NodeState();
            state.Tree = this;
            if (GetProvider() == null)
                return;

            state.Target = new PageNavigator((PageNavigator)GetSource(GetProvider()));
            if (autoScrollEnabled == null || GetIsDisposed(autoScrollEnabled))
                autoScrollEnabled = new SettingsForm((AssistManager)GetSnapshot(GetIndicatorStyle()), null, null);

            // If the selected node is not a ProjectTreeNode, the as cast passes null to
            // GetInnerItem.
            state.Group = (DocumentNode)GetInnerItem(GetSelectedNode(this) as ProjectTreeNode);
            int start = GetSizeValue(GetNextItem(state.Target));
            int end = GetSizeValue(GetFinalValue(state.Target));
            IElement first = null;
            // An ArgumentOutOfRangeException from GetChildAt is caught and ignored, so first stays
            // null and the default start and end set above are used.
            try
            {
                first = (IElement)GetChildAt(state.Group, 0);
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            if (first != null)
            {
                // If first is not a PageNavigator, the as cast passes null to GetNextItem.
                start = GetSizeValue(GetNextItem(first as PageNavigator));
                end = GetSizeValue(GetFinalValue(first as PageNavigator));
            }

            ProcessName(autoScrollEnabled, GetEntryName(GetInnerItem(GetSelectedNode(this) as ProjectTreeNode)));
            ClearPending(autoScrollEnabled);
            AddCommandHandler(autoScrollEnabled, new SettingsForm.GridSizeHandler(state.ApplyAndMove));
            MoveTo(autoScrollEnabled, start, end);
        }

        /// <summary>
        /// Does nothing unless the user answers Yes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConfirmDeleteNode(object sender, EventArgs e)
        {
            DialogResult result = ShowMessageBox(
                ResolveValue(
                    GetLanguage(SollaBexLauncher.GetStoresByKind()[default(ResourceIndex)] as ViewerSettings),
                    (WarningCode)4),
                StringTable.GetFormatName(46006),
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);
            if (result != DialogResult.Yes)
                return;

            // The selected entry's name is sent to dataSource before the tree nodes are changed.
            ApplyName(dataSource, GetName(GetNextValue2(GetSelectedNode(this) as ContextTreeNode)));
            TreeNode node = (TreeNode)GetSelectedNode(this);
            // The parent becomes the selected node first, so on the next line GetSelectedNode
            // returns the parent, and node is removed from the parent's children.
            SetSelectedNode(this, GetNodeParent(node));
            RemoveTreeNode(GetChildNodes(GetSelectedNode(this)), node);
            // editRequested is raised only when it has subscribers, and it is passed null event
            // args.
            if (editRequested != null)
                RaiseEvent(editRequested, this, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshMenuState(object sender, EventArgs e)
        {
            // The rename prompt shares this PasswordForm field with the New folder handler.
            if (contextMenu2 == null || GetIsDisposed(contextMenu2))
                contextMenu2 = new PasswordForm();
            SetText(contextMenu2, StringTable.GetFormatName(46030));
            // The form is shared with New folder: its handler and an earlier one of ours are
            // dropped, and the submitted text is passed to SetNodeLabel to rename the entry.
            RemoveStatusHandler(contextMenu2, new PasswordForm.PasswordSubmitHandler(BeginEdit));
            RemoveStatusHandler(contextMenu2, new PasswordForm.PasswordSubmitHandler(SetNodeLabel));
            AddStatusHandler(contextMenu2, new PasswordForm.PasswordSubmitHandler(SetNodeLabel));
            // The prompt is filled in with the selected entry's current name.
            SetStatus(contextMenu2, GetName(GetNextValue2(GetSelectedNode(this) as ContextTreeNode)));
        }

        /// <summary>
        /// The selection form is reused unless it is missing or disposed. It is refreshed,
        /// CommitLabelChange is attached, and its label is set to the item name looked up from the
        /// selected node.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            if (hoverExpandTimer == null || GetIsDisposed(hoverExpandTimer))
                hoverExpandTimer = new SelectionForm();
            RefreshState(hoverExpandTimer);
            AddChangeHandler(hoverExpandTimer, new SelectionForm.ItemSelectedHandler(CommitLabelChange));
            SetLabel(hoverExpandTimer, GetItemName(GetLookupMap(GetSelectedNode(this) as DialogHost)));
        }

        /// <summary>
        /// Uses the parent's content, the node's mapped object and name to get a DocumentNode, then
        /// sets its kind to kind. A ProjectTreeNode for that document is added under the parent,
        /// and node is removed from the tree's own Nodes collection, not from the parent's
        /// children.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddNode(string name, ItemKind kind, TreeNode node)
        {
            DocumentNode document = (DocumentNode)LookupItem(
                GetNextValue2(GetNodeParent(node) as ContextTreeNode),
                GetMappedObject((object)node as MapTreeNode2),
                name);
            UpdateState(document, kind);
            AddNode(GetChildNodes(GetNodeParent(node)), new ProjectTreeNode(document, this));
            RemoveTreeNode(GetNodes(this), node);
        }

        /// <summary>
        /// Same setup as OnNodeLoad, except that editor.ApplyEdits receives the settings form's
        /// command.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnNodeEdit(object sender, EventArgs e)
        {
            NodeRenameEditor editor = new NodeRenameEditor();
            editor.Tree = this;
            if (GetProvider() == null)
                return;

            editor.Target = new PageNavigator((PageNavigator)GetSource(GetProvider()));
            if (autoScrollEnabled == null || GetIsDisposed(autoScrollEnabled))
                autoScrollEnabled = new SettingsForm((AssistManager)GetSnapshot(GetIndicatorStyle()), null, null);
            ClearPending(autoScrollEnabled);
            AddCommandHandler(autoScrollEnabled, new SettingsForm.GridSizeHandler(editor.ApplyEdits));
            MoveTo(autoScrollEnabled, GetSizeValue(GetNextItem(editor.Target)), GetSizeValue(GetFinalValue(editor.Target)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDisposeRequested(object sender, EventArgs e)
        {
            // The form is shared with Rename: its handler and an earlier one of ours are dropped
            // before BeginEdit is attached.
            if (contextMenu2 == null || GetIsDisposed(contextMenu2))
                contextMenu2 = new PasswordForm();
            RemoveStatusHandler(contextMenu2, new PasswordForm.PasswordSubmitHandler(SetNodeLabel));
            RemoveStatusHandler(contextMenu2, new PasswordForm.PasswordSubmitHandler(BeginEdit));
            AddStatusHandler(contextMenu2, new PasswordForm.PasswordSubmitHandler(BeginEdit));
            // Unlike Rename, no name is put in the prompt: its status is cleared so it starts
            // empty.
            ClearStatus(contextMenu2);
        }
    }
}

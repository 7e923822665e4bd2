/*
 * Extends a Windows Forms TreeView so that mouse and keyboard input selects nodes, updates a drop
 * target and hover node from the selected node's kind, and raises the control's own events
 * (nodeSelected, deleteRequested, editRequested) alongside the forwarded base handlers. A flag set
 * while Alt is involved in a key press is cleared, and highlightTarget's color reset, on every
 * key-up, mouse-leave and focus loss. Return or a double-click raise deleteRequested with the
 * selected node as sender and expand project nodes, while Delete dispatches to a handler picked by
 * the selected node's type. The edit helpers each change the tree first and then raise
 * editRequested.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Actions;
using Localization3;
using Xml.Nodes;

namespace App.MapTree {
	using NodeKind;

	public partial class EditableTreeView : TreeView {
		/// <summary>
		/// A LocalizedException from the rename is shown in a warning message box and
		/// contextMenu2's status is cleared; editRequested is raised only when the rename returns
		/// normally.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		void BeginEdit(string a)
		{
			try {
				RenameSelectedNode(a);
				if (editRequested != null) {
					RaiseEvent(editRequested, this, null);
				}
			} catch (Diagnostics.LocalizedException e) {
				ShowMessageBox(GetExceptionMessage(e), StringTable.GetFormatName(46060), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				ClearStatus(contextMenu2);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsKeyboardNavigating()
		{
			return dragInProgress;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void SetKeyboardNavigating(bool a)
		{
			dragInProgress = a;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnKeyDown(KeyEventArgs a)
		{
			// The flag is set when Alt is held as a modifier or is itself the key; this handler
			// never clears it, only ClearHighlight does.
			bool b = GetAltPressed(a) || GetKeyCode(a) == Keys.Alt;
			if (b) {
				SetKeyboardNavigating(true);
			}
			InvokeKeyDown(this, a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnMouseLeave(EventArgs a)
		{
			InvokeMouseLeave(this, a);
			ClearHighlight();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void ClearHighlight()
		{
			SetKeyboardNavigating(false);
			if (highlightTarget != null) {
				SetNodeForeColor(highlightTarget, highlightColor);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnLostFocus(EventArgs a)
		{
			InvokeLostFocus(this, a);
			ClearHighlight();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnKeyUp(KeyEventArgs a)
		{
			// UpdateNodeImage runs before deleteRequested is raised, so subscribers see the drop
			// target and hover node already set from the current selection.
			if (GetKeyCode(a) == Keys.Return) {
				UpdateNodeImage();
				if (deleteRequested != null) {
					RaiseEvent(deleteRequested, GetSelectedNode(this), null);
				}
				if (GetSelectedNode(this) is App.Navigation.ProjectTreeNode) {
					ExpandNode(GetSelectedNode(this));
				}
			} else if (GetKeyCode(a) == Keys.Delete) {
				RefreshNodeState();
			}
			InvokeKeyUp(this, a);
			// Clearing after every key-up means the Alt flag lasts only until the next key is
			// released.
			ClearHighlight();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void RefreshNodeState()
		{
			// The type checks run in order and the first match wins; a selected node of any other
			// type, or no selection, does nothing.
			if (GetSelectedNode(this) is TreeViewNodes.ContextTreeNode) {
				ConfirmDeleteNode(this, null);
			} else if (GetSelectedNode(this) is TreeViewNodes2.MapTreeNode2) {
				HandleNodeRemove(this, null);
			} else if (GetSelectedNode(this) is App.Navigation.ProjectTreeNode) {
				HandleDeleteClick(this, null);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnAfterSelect(TreeViewEventArgs a)
		{
			// Only mouse or keyboard selections refresh the drop target and raise nodeSelected;
			// other actions are just forwarded to the base handler.
			if (GetTreeViewAction(a) == TreeViewAction.ByMouse || GetTreeViewAction(a) == TreeViewAction.ByKeyboard) {
				UpdateNodeImage();
				if (nodeSelected != null) {
					RaiseEvent(nodeSelected, this, null);
				}
			}
			InvokeAfterSelect(this, a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs a)
		{
			// A right click selects the clicked node and updates the drop target like a left
			// click, but only a left click raises nodeSelected.
			if (GetMouseButton(a) == MouseButtons.Left || GetMouseButton(a) == MouseButtons.Right) {
				SetSelectedNode(this, GetClickedNode(a));
				UpdateNodeImage();
				if (nodeSelected != null && GetMouseButton(a) == MouseButtons.Left) {
					RaiseEvent(nodeSelected, this, null);
				}
			}
			InvokeNodeMouseClick(this, a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void UpdateNodeImage()
		{
			// With no selection, neither the drop target nor the hover node is touched.
			if (GetSelectedNode(this) == null) {
				return;
			}
			// The kind is read through a FolderNode cast, then the node is cast to the type
			// matching that kind; for a project, the first child (index 0) of its inner item
			// becomes the drop target. Any other kind leaves the drop target as it was but still
			// sets the hover node.
			if (GetNodeKind(GetSelectedNode(this) as FolderNode) == NodeKind.Map) {
				SetDropTarget((App.Graphing.Data.PageNavigator)GetMappedObject(GetSelectedNode(this) as TreeViewNodes2.MapTreeNode2));
			} else if (GetNodeKind(GetSelectedNode(this) as FolderNode) == NodeKind.Leaf) {
				SetDropTarget((App.Graphing.Data.PageNavigator)GetMappedObject(GetSelectedNode(this) as TreeViewLeaves.MapLeafNode));
			} else if (GetNodeKind(GetSelectedNode(this) as FolderNode) == NodeKind.Project) {
				SetDropTarget((App.Graphing.Data.PageNavigator)GetValue(GetChildAt(GetInnerItem(GetSelectedNode(this) as App.Navigation.ProjectTreeNode), 0) as MapRecordAdapters.MapRecordAdapter));
			}
			SetHoverNode((TreeNode)GetSelectedNode(this));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnNodeMouseDoubleClick(TreeNodeMouseClickEventArgs a)
		{
			SetSelectedNode(this, GetClickedNode(a));
			UpdateNodeImage();
			if (deleteRequested != null) {
				RaiseEvent(deleteRequested, GetSelectedNode(this), null);
			}
			InvokeNodeDoubleClick(this, a);
			// Project nodes are expanded only after the forwarded double-click handler has run.
			if (GetSelectedNode(this) is App.Navigation.ProjectTreeNode) {
				ExpandNode(GetSelectedNode(this));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void NotifyNodeChanged(App.Graphing.Data.PageNavigator a)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void ProcessEditRequest(Items.NodeCollection a)
		{
			RebindFolder(a);
			// cancelHandler runs after the folder is rebound and before editRequested is raised.
			ExecuteHandler(cancelHandler);
			if (editRequested != null) {
				RaiseEvent(editRequested, this, null);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void ApplyEdit(Items.NodeCollection a)
		{
			RefreshTree(a);
			NotifyChanged(contextMenu);
			if (editRequested != null) {
				RaiseEvent(editRequested, this, null);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void ProcessNodeEdit(Items.NodeCollection a, DocumentModel.DocumentNode b)
		{
			ExpandNode(a, b);
			if (editRequested != null) {
				RaiseEvent(editRequested, this, null);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void SetNodeLabel(string a)
		{
			// Both calls cast the selection to ContextTreeNode, so this expects a context node to
			// be selected.
			SetNodeText(GetSelectedNode(this) as TreeViewNodes.ContextTreeNode, a);
			LoadByName(GetNextValue2(GetSelectedNode(this) as TreeViewNodes.ContextTreeNode), a);
			if (editRequested != null) {
				RaiseEvent(editRequested, this, null);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void CommitLabelChange(string a, ItemKind b)
		{
			try {
				TreeNode e = (TreeNode)GetSelectedNode(this);
				AddNode(a, b, e);
			}
			catch (NullReferenceException) {}
			if (editRequested != null) {
				RaiseEvent(editRequested, this, null);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool AlwaysTrue()
		{
			return true;
		}
	}
}

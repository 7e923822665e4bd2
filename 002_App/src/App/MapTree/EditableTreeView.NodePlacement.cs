/*
 * Keeps the editable tree's map, group and folder nodes in step with changes made through the
 * project session. Five methods (ResolveNodeAdapter, ResolveGroupAdapter, LoadChildNodes,
 * AddNodeToGroup and BindFolderNode) pack their arguments into a small holder whose Owner is this
 * view. Each then passes one of the holder's methods to the session's ExecuteAction, with a
 * description built from localized strings. Most of these methods then update the visible nodes
 * themselves, and they finish with SortNodes and PruneNodes. RefreshTree, ExpandNode and
 * RebindFolder only forward the current selection to one of them.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using App.Graphing.Addressing;
using App.Graphing.Data;
using App.Navigation;
using DocumentModel;
using Items;
using Localization3;
using ProjectWorkspace;
using TreeViewLeaves;
using TreeViewNodes;
using TreeViewNodes2;
using Xml.Nodes;

namespace App.MapTree
{
	using NodeKind;

    public partial class EditableTreeView:TreeView
	{
		public ProjectTreeNode ResolveNodeAdapter(DocumentNode maps)
		{
			// The context carries the map and this view into ApplyToMap, which runs as the session
			// action; its description wraps the map's entry name between two localized fragments.
			MapApplyContext context = new MapApplyContext();
			context.maps = maps;
			context.Owner = this;
			((ProjectSession)GetRawValue(GetIndicatorStyle())).ExecuteAction(new Action(context.ApplyToMap), (string)JoinStrings(StringTable.GetFormatName(44098), GetEntryName(context.maps), StringTable.GetFormatName(44132)), false, false);
			ProjectTreeNode mapTreeNodeAdapter = new ProjectTreeNode(context.maps, this);
			// The new node is added under the root only after ExecuteAction returns, and
			// editRequested is raised only when a handler is attached.
			SetContextMenu(mapTreeNodeAdapter, ExpandOnDrag);
			AddNode(GetChildNodes(rootNode), mapTreeNodeAdapter);
			if (editRequested != null)
			{
				RaiseEvent(editRequested, this, null);
			}
			SortNodes(this);
			PruneNodes();
			return mapTreeNodeAdapter;
		}

		public MapTreeNode2 ResolveGroupAdapter(DataRecord mapAdapter)
		{
			AdapterHolder holder = new AdapterHolder();
			holder.mapAdapter = mapAdapter;
			holder.Owner = this;
			((ProjectSession)GetRawValue(GetIndicatorStyle())).ExecuteAction(new Action(holder.AttachMapDocument), (string)JoinStrings(StringTable.GetFormatName(44138), GetItemName(holder.mapAdapter), StringTable.GetFormatName(44160)), false, false);
			MapTreeNode2 mapTreeNodeAdapter = new MapTreeNode2((PageNavigator)GetValue(holder.mapAdapter), this);
			// The ^ makes this an exclusive test: the nodeList handler runs when exactly one size
			// equals 1, so sizes 1 and 3 trigger it but 1 and 1, or 2 and 3, do not; a null
			// nodeList skips it.
			if ((GetSizeValue(GetFinalValue(GetMappedObject(mapTreeNodeAdapter))) == 1 ^ GetSizeValue(GetNextItem(GetMappedObject(mapTreeNodeAdapter))) == 1) && nodeList != null)
			{
				InvokeHandler(nodeList, GetMappedObject(mapTreeNodeAdapter));
			}
			SetContextMenu(mapTreeNodeAdapter, NodeFilter);
			AddNode(GetChildNodes(rootNode), mapTreeNodeAdapter);
			if (editRequested != null)
			{
				RaiseEvent(editRequested, this, null);
			}
			// The new node is selected after editRequested is raised and before saveHandler is
			// raised.
			SetSelectedNode(this, mapTreeNodeAdapter);
			if (saveHandler != null)
			{
				RaiseEvent(saveHandler, this, null);
			}
			SortNodes(this);
			PruneNodes();
			return mapTreeNodeAdapter;
		}

		public void LoadChildNodes(TreeNode node, NodeCollection folder)
		{
			NodeHolder holder = new NodeHolder();
			holder.node = node;
			holder.Target = folder;
			holder.Owner = this;
			((ProjectSession)GetRawValue(GetIndicatorStyle())).ExecuteAction(new Action(holder.MoveNodeToFolder), (string)FormatText(StringTable.GetFormatName(44166), GetItemName(GetMappedObject(holder.node as MapTreeNode2)), GetName(holder.Target)), false, false);
			MapTreeNode2 mapTreeNodeAdapter = holder.node as MapTreeNode2;
			// The cast is taken before RemoveNode so the same object can be added again under its
			// new parent; a node that is not a MapTreeNode2 gives null here.
			RemoveNode(holder.node);
			// A target named like the localized string from GetFormatName puts the node back under
			// the root; any other name is compared with the text of the root's folder nodes, and
			// only the first match receives it.
			if (!AreStringsEqual(GetName(holder.Target), StringTable.GetFormatName(44230)))
			{
				foreach (TreeNode current in (IEnumerable)GetChildNodes(rootNode))
				{
					if (GetNodeKind(current as FolderNode) == NodeKind.Folder && AreStringsEqual(GetNodeText(current as ContextTreeNode), GetName(holder.Target)))
					{
						AddNode(GetChildNodes(current), mapTreeNodeAdapter);
						break;
					}
				}
			}
			else
			{
				AddNode(GetChildNodes(rootNode), mapTreeNodeAdapter);
			}
			SortNodes(this);
			PruneNodes();
		}

		public void RefreshTree(NodeCollection folder)
		{
			// With nothing selected, nothing is moved.
			if (GetSelectedNode(this) != null)
			{
				LoadChildNodes((TreeNode)GetSelectedNode(this), folder);
			}
		}

		public void AddNodeToGroup(TreeNode node, NodeCollection mapTreeFolderAdapter, DocumentNode groupAdapter)
		{
			// Only the session action runs here; unlike LoadChildNodes, this method does not
			// change any visible nodes itself.
			FolderSyncContext context = new FolderSyncContext();
			context.node = node;
			context.mapTreeFolderAdapter = mapTreeFolderAdapter;
			context.groupAdapter = groupAdapter;
			context.Owner = this;
			((ProjectSession)GetRawValue(GetIndicatorStyle())).ExecuteAction(new Action(context.SyncNodeGroup), (string)FormatText(StringTable.GetFormatName(44242), GetAddress(GetMappedObject(context.node as MapTreeNode2)), GetEntryName(context.groupAdapter)), false, false);
		}

		private void SyncChildNodes(TreeNode node, NodeCollection folder, DocumentNode groupAdapter)
		{
			MapTreeNode2 mapTreeNodeAdapter = node as MapTreeNode2;
			RemoveNode(node);
			TreeNode target = null;
			// Folders are matched here by the name behind GetNextValue2, not by node text as in
			// LoadChildNodes, and with no break the last matching folder wins.
			if (!AreStringsEqual(GetName(folder), StringTable.GetFormatName(44302)))
			{
				foreach (TreeNode current in (IEnumerable)GetChildNodes(rootNode))
				{
					if (GetNodeKind(current as FolderNode) == NodeKind.Folder && AreStringsEqual(GetName(GetNextValue2(current as ContextTreeNode)), GetName(folder)))
					{
						target = current;
					}
				}
			}
			else
			{
				// When no folder matches, target stays null and the next loop is skipped.
				target = (TreeNode)rootNode;
			}
			if (target != null)
			foreach (TreeNode current in (IEnumerable)GetChildNodes(target))
			{
				// Every group child of the target whose inner item is the same object as
				// groupAdapter gets a new MapLeafNode for the map's object, after the map item is
				// renamed to that group's entry name; the removed node itself is not added back.
				if (GetNodeKind(current as FolderNode) == NodeKind.Group && AreSameObject(GetInnerItem(current as ProjectTreeNode), groupAdapter))
				{
					SetItemName(GetMappedObject(mapTreeNodeAdapter), GetEntryName(GetInnerItem(current as ProjectTreeNode)));
					AddNode(GetChildNodes(current), new MapLeafNode((PageNavigator)GetMappedObject(mapTreeNodeAdapter), this));
				}
			}
			SortNodes(this);
			PruneNodes();
		}

		public void ExpandNode(NodeCollection folder, DocumentNode groupAdapter)
		{
			if (GetSelectedNode(this) != null)
			{
				AddNodeToGroup((TreeNode)GetSelectedNode(this), folder, groupAdapter);
			}
		}

		private void RebindFolder(NodeCollection folder)
		{
			// A selection that is not a ProjectTreeNode reaches BindFolderNode as null.
			BindFolderNode(GetSelectedNode(this) as ProjectTreeNode, folder);
		}

		private void BindFolderNode(ProjectTreeNode node, NodeCollection folder)
		{
			// Only the RemoveFromFolder action runs; no tree node is moved here.
			FolderHolder holder = new FolderHolder();
			holder.node = node;
			holder.folder = folder;
			holder.Owner = this;
			((ProjectSession)GetRawValue(GetIndicatorStyle())).ExecuteAction(new Action(holder.RemoveFromFolder), (string)FormatText(StringTable.GetFormatName(44314), GetEntryName(GetInnerItem(holder.node)), GetName(holder.folder)), false, false);
		}
	}
}

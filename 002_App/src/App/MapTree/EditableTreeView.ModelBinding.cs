/*
 * Binds a TreeSynchronizer model to the tree view and keeps the nodes in step with it. BindModel
 * rebuilds the whole tree. CreateRootNode clears the tree and adds one root. One ContextTreeNode
 * per folder collection and one map or project node per view then go under that root. Finally the
 * tree is expanded, sorted, and its system folders collapsed by PruneNodes. The Collect helpers
 * and GetAllNodes walk this shape to a fixed depth to gather file and block-list entries.
 * AddFolder creates a folder through the provider's session action and then repeats the same
 * sort-and-prune finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using App.Graphing.Addressing;
using App.Graphing.Data;
using App.Graphing.Projects;
using App.Navigation;
using Contexts2;
using DocumentModel;
using Documents;
using Items;
using ParentRefs;
using SollaBex2;
using ProjectWorkspace;
using TreeViewNodes;
using TreeViewNodes2;
using Indexing;
using Localization2;
using Localization3;
using MapAccess;
using MapTreeElementKinds;
using MapTreeEntries;
using Xml.Nodes;

namespace App.MapTree
{
    using NodeKind;

    public partial class EditableTreeView : System.Windows.Forms.TreeView
    {
        void CreateRootNode()
        {
            // Without a model the method returns before clearing, so any existing nodes stay as
            // they are.
            if (dataSource == null)
                return;

            // Existing nodes are cleared first so that a rebuild does not leave the old root
            // beside the new one.
            ClearNodes(GetNodes(this));
            // The root wraps the model itself; the cast throws InvalidCastException if the model
            // is not a NodeCollection.
            rootNode = new ContextTreeNode((NodeCollection)dataSource, this);
            // The caption is looked up by InfoCode.Root in the language taken from the viewer
            // settings.
            SetNodeText(rootNode,
                FindByKey(GetLanguage(SollaBexLauncher.GetResources()[ResourceIndex.Viewer] as ViewerSettings),
                    InfoCode.Root));
            AddNode(GetNodes(this), rootNode);
            SetContextMenu(rootNode, Context);
        }

        public void HighlightLinked(ObjectLink link)
        {
            // Passing false leaves out entries under system folders, so they keep whatever color
            // they already had.
            foreach (DialogHost item in CollectItems(false))
            {
                // Matching items get the drop-line color, and every other item is reset to the
                // control's fore color, which clears an earlier highlight.
                if (!AreEqual(GetLookupMap(item), link))
                    SetNodeForeColor(item as TreeNode, GetForeColor(this));
                else
                    SetNodeForeColor(item as TreeNode, GetDropLineColor());
            }
        }

        /// <summary>
        /// Gathers file entries and block-list children reachable from the root's direct children;
        /// children of any other kind are skipped.
        /// </summary>
        List<DialogHost> CollectItems(bool includeSystem = true)
        {
            List<DialogHost> items = new List<DialogHost>();
            foreach (TreeNode child in ((TreeNode)rootNode).Nodes)
            {
                FolderNode node = (FolderNode)child;
                // Folders are entered one level deep, and only when includeSystem is true or the
                // folder's group is not marked System.
                if (node.NodeType == NodeKind.File)
                    //archivo
                    items.Add(node as DialogHost);
                else if (node.NodeType == NodeKind.Folder)
                {
                    // directorio
                    if (includeSystem || !(child as ContextTreeNode).GetParentGroup().System)
                        items.AddRange(CollectChildItems(child as ContextTreeNode));
                }
                else if (node.NodeType == NodeKind.BlockList)
                {
                    // lista de bloques
                    items.AddRange(CollectLeafItems(child as ProjectTreeNode));
                }
            }

            return items;
        }

        /// <summary>
        /// Walks the same shape as CollectItems but returns plain TreeNodes and never filters out
        /// system folders.
        /// </summary>
        public List<TreeNode> GetAllNodes()
        {
            List<TreeNode> nodes = new List<TreeNode>();
            foreach (TreeNode child in ((TreeNode)rootNode).Nodes)
            {
                TreeNode node = child;
                if ((node as FolderNode).NodeType == NodeKind.File)
                    //archivo
                    nodes.Add(node);
                else if ((node as FolderNode).NodeType == NodeKind.Folder)
                    // directorio
                    nodes.AddRange(CollectTreeNodes(child as ContextTreeNode));
                else if ((node as FolderNode).NodeType == NodeKind.BlockList)
                    // lista de bloques
                    nodes.AddRange(ToNodeList(child as ProjectTreeNode));
            }

            return nodes;
        }

        /// <summary>
        /// Only files and block lists inside the folder are taken, so a folder nested in a folder
        /// is not descended.
        /// </summary>
        List<DialogHost> CollectChildItems(ContextTreeNode folder)
        {
            List<DialogHost> items = new List<DialogHost>();
            foreach (TreeNode child in folder.Nodes)
            {
                FolderNode node = (FolderNode)child;
                if (node.NodeType == NodeKind.File)
                    //archivo
                    items.Add(node as DialogHost);
                else if (node.NodeType == NodeKind.BlockList)
                    // lista de bloques
                    items.AddRange(CollectLeafItems(child as ProjectTreeNode));
            }

            return items;
        }

        List<TreeNode> CollectTreeNodes(ContextTreeNode folder)
        {
            List<TreeNode> nodes = new List<TreeNode>();
            foreach (TreeNode child in folder.Nodes)
            {
                TreeNode node = child;
                if ((node as FolderNode).NodeType == NodeKind.File)
                    //archivo
                    nodes.Add(node);
                else if ((node as FolderNode).NodeType == NodeKind.BlockList)
                    // lista de bloques
                    nodes.AddRange(ToNodeList(child as ProjectTreeNode));
            }

            return nodes;
        }

        /// <summary>
        /// Takes direct children only; a child that is not a DialogHost is added as null by the as
        /// cast.
        /// </summary>
        List<DialogHost> CollectLeafItems(ProjectTreeNode project)
        {
            List<DialogHost> items = new List<DialogHost>();
            foreach (TreeNode child in project.Nodes) items.Add(child as DialogHost);
            return items;
        }

        List<TreeNode> ToNodeList(ProjectTreeNode project)
        {
            List<TreeNode> nodes = new List<TreeNode>();
            foreach (TreeNode child in project.Nodes) nodes.Add(child);
            return nodes;
        }

        /// <summary>
        /// inicializa el control
        /// </summary>
        public void BindModel(TreeSynchronizer model)
        {
            // Assigning the model first matters because CreateRootNode reads dataSource.
            dataSource = model;
            CreateRootNode();

            // First pass adds one folder node per collection reported by GetCount.
            for (int i = 0; i < GetCount(dataSource); i++)
            {
                ProcessPendingEvents();
                NodeCollection collection = (NodeCollection)GetItemAt(dataSource, i);
                // A null collection ends the whole bind, not just this pass. With three
                // collections where the second is null, one folder is added, and no views are
                // added, expanded, sorted or pruned.
                if (collection == null)
                    return;

                ContextTreeNode folder = new ContextTreeNode(collection, this);
                // System collections are colored with the drag-indicator color so that they stand
                // apart from user folders.
                if (GetSystemFlag(collection))
                    SetNodeForeColor(folder, GetDragIndicatorColor());
                SetContextMenu(folder, Filter);
                ResetState2(folder);
                AddNode(GetChildNodes(rootNode), folder);
            }

            // Second pass covers the views counted by GetSize; unlike collections, a null view is
            // only skipped.
            for (int i = 0; i < GetSize(dataSource); i++)
            {
                ProcessPendingEvents();
                ChildView view = (ChildView)GetViewAt(dataSource, i);
                if (view == null)
                    continue;

                // Map views get a MapTreeNode2 built from the record's value; every other view
                // becomes a refreshed ProjectTreeNode.
                if (GetNodeType(view) == ElementType.Map)
                {
                    MapTreeNode2 mapNode = new MapTreeNode2((PageNavigator)GetValue(view as DataRecord), this);
                    SetContextMenu(mapNode, NodeFilter);
                    AddNode(GetChildNodes(rootNode), mapNode);
                }
                else
                {
                    ProjectTreeNode projectNode = new ProjectTreeNode(view as DocumentNode, this);
                    Refresh(projectNode);
                    SetContextMenu(projectNode, ExpandOnDrag);
                    AddNode(GetChildNodes(rootNode), projectNode);
                }
            }

            // Everything is expanded before PruneNodes runs, so after binding only system folders
            // end up collapsed.
            ExpandAllNodes(this);
            Flush(GetIndicatorStyle());
            SortNodes(this);
            PruneNodes();
        }

        void PruneNodes()
        {
            // Only the root's direct children are examined, which is where BindModel and AddFolder
            // place folders.
            IEnumerator enumerator = (IEnumerator)GetNodeEnumerator(GetChildNodes(rootNode));
            try
            {
                while (MoveToNext(enumerator))
                {
                    TreeNode node = (TreeNode)GetCurrent(enumerator);
                    // A node is collapsed only when it is a folder and its collection's system
                    // flag is set.
                    if (GetNodeKind(node as FolderNode) == NodeKind.Folder
                        && GetSystemFlag(GetNextValue2(node as ContextTreeNode)))
                        CollapseNode(node);
                }
            }
            finally
            {
                // The enumerator is disposed in finally, as a foreach would do, even if a collapse
                // throws.
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null) DisposeEnumerator(disposable);
            }
        }

        public TreeSynchronizer GetModel()
        {
            return (TreeSynchronizer)dataSource;
        }

        public void SetModel(TreeSynchronizer model)
        {
            // Only the root is rebuilt here; folders and views are added by BindModel alone.
            dataSource = model;
            CreateRootNode();
        }

        public ProjectPresenter GetProvider()
        {
            return (ProjectPresenter)provider;
        }

        public void SetProvider(ProjectPresenter presenter)
        {
            provider = presenter;
        }

        public ContextTreeNode AddFolder(string name)
        {
            // The DeferredCall carries the owner and the new collection into the action run by the
            // session.
            DeferredCall call = new DeferredCall();
            call.Owner = this;

            NodeCollection collection = new NodeCollection(name,
                (EntityCollection)GetDocument2(GetProject(provider)));
            SetName(collection, name);
            // New folders are never marked as system, so PruneNodes leaves them expanded.
            SetSystemFlag(collection, false);
            call.Tree = collection;

            ((ProjectSession)GetRawValue(GetIndicatorStyle()))
                .ExecuteAction(
                    new Action(call.Execute),
                    (string)JoinStrings(StringTable.GetFormatName(44064), GetName(call.Tree),
                        StringTable.GetFormatName(44092)),
                    false, false);

            // The tree node is built from call.Tree after the session action has run, rather than
            // from the local collection.
            ContextTreeNode folder = new ContextTreeNode(call.Tree, this);
            SetContextMenu(folder, Filter);
            AddNode(GetChildNodes(rootNode), folder);

            // The edit event is raised only when handlers are attached, and it is passed null
            // arguments.
            if (editRequested != null)
                RaiseEvent(editRequested, this, null);

            // After expanding, the tree is sorted and pruned so that the new folder takes its
            // ordered place while system folders stay collapsed.
            ExpandNode(folder);
            SortNodes(this);
            PruneNodes();

            return folder;
        }
    }
}

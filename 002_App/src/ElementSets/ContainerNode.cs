/*
 * Wraps a tree node that is not a map as a folder of child wrappers, keeping a local list in step
 * with the node's Children and pointing each child's Parent back here. The constructor builds
 * wrappers for existing children through CreateWrapper, and Add and Remove change both lists.
 * FindByGuid searches document links depth-first through nested folders, and ResolveItemByGuid
 * uses it to swap a found link for a BoundItem in that link's own folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using EntityCollection = Documents.EntityCollection;
using MapEntity = Addressing.MapEntity;
using BoundItem = Elements2.BoundItem;
using DocumentLink = Nodes.DocumentLink;
using GuardedNodeList = NodeTrees.GuardedNodeList;
using ItemValue = Model2.ItemValue;
using MapTreeNode = SollaBex.Core.Metadata.MapTreeNode;

namespace ElementSets {
    public abstract class ContainerNode : ItemValue, IEnumerable<ItemValue> {
        /// <summary>
        /// Enumeration, name lookups and the indexer read only this list, so it must mirror
        /// Node.Children.
        /// </summary>
        private readonly List<ItemValue> children;          // Folder children
        protected object document;
        private MapTreeNode node;
        private ContainerNode parent;
        public MapTreeNode Node { get => node; private set => node = value; }
        public string Name { get => Node.Name; set => Node.Name = value; }
        public ContainerNode Parent { get => parent; set => parent = value; }
        public int ChildCount() => children.Count;

        protected ContainerNode(MapTreeNode mapNode, EntityCollection entities) {
            if (mapNode == null) throw new InvalidDataException("Folder cannot be null!");
            // A map node is rejected just like a null one, with the same message.
            if (mapNode.IsMap) throw new InvalidDataException("Folder cannot be null!");
            Node = mapNode;
            document = entities;
            children = new List<ItemValue>();
            // CreateWrapper returns null for root nodes, so these are skipped and never stored or
            // parented.
            if (mapNode.Children != null) { foreach (var child in from childNode in mapNode.Children let tn = CreateWrapper(childNode, entities) where tn != null select tn) { children.Add(child); child.Parent = this; } }
        }

        /// <summary>
        /// The order of the tests matters: a map node becomes a DocumentLink even if it is also a
        /// group. Otherwise a group gives a BoundItem, a root gives null, and anything else gives a
        /// GuardedNodeList.
        /// </summary>
        public static ItemValue CreateWrapper(object treeNode, object entities) { return ((MapTreeNode) treeNode).IsMap ? new DocumentLink((MapTreeNode) treeNode, (EntityCollection) entities) : ((MapTreeNode) treeNode).IsGroup ? new BoundItem((MapTreeNode) treeNode, (EntityCollection) entities) : ((MapTreeNode) treeNode).IsRoot ? null : (ItemValue) new GuardedNodeList((MapTreeNode) treeNode, (EntityCollection) entities); }

        // Modify the child map
        public virtual void Add(ItemValue item) {
            Node.Children.Add(item.Node);  // Add the Map to the Children of this Node
            children.Add(item);            // Add to helpful list
            item.Parent = this;            // Set parent value
        }
        public virtual void Remove(ItemValue item) {
            Node.Children.Remove(item.Node);
            item.Parent = null;
            children.Remove(item);
        }

        public MapEntity FindByGuid(Guid guid) {
            // Direct children are checked before any descent, so a match at this level wins over a
            // deeper one.
            var found = children.FirstOrDefault(i => i is DocumentLink && i.Node.NodeGuid == guid);
            if (found != null) return (MapEntity) ((DocumentLink) found).GetEntity();
            return children.Where(item => item is ContainerNode).Cast<ContainerNode>().Select(folder => folder.FindByGuid(guid)).FirstOrDefault(retFile => retFile != null);
        }
        public BoundItem ResolveItem(MapEntity entity, BoundItem.BoundItemKind kind = BoundItem.BoundItemKind.brj) => ResolveItemByGuid(entity.EntityGuid, kind);
        public BoundItem ResolveItemByGuid(Guid oldGuid, BoundItem.BoundItemKind kind = BoundItem.BoundItemKind.brj) {
            var retFile = FindByGuid(oldGuid);
            if (retFile != null) {
                // The swap happens in the parent of the found entity's node, which may be a nested
                // folder rather than this one. The new item is appended at the end of that
                // folder's lists, not put back in the old position.
                var tmp = (ContainerNode) ((DocumentLink) retFile.GetParentNode()).Parent;
                tmp.Remove((ItemValue) retFile.GetParentNode());
                var namedChild = new BoundItem((DocumentLink) retFile.GetParentNode(), kind, (EntityCollection) document);
                tmp.Add(namedChild);
                return namedChild;
            }
            // Reached when no link anywhere below this folder has the GUID.
            throw new ArgumentException("Trying to rename null file that doesn't exist?!", "oldGuid");
        }
        public IEnumerable<BoundItem> EnumerateDescendants() {
            var child = children.OfType<BoundItem>();
            var folders = children.OfType<ContainerNode>();
            // Union drops duplicates, so an item found twice is yielded once. The result is lazy
            // and walks the tree again on each enumeration.
            return folders.Aggregate(child, (current, folder) => current.Union(folder.EnumerateDescendants()));
        }

        /// <summary>
        /// Returns default(T) when no child of type T has the name; otherwise the first match in
        /// list order.
        /// </summary>
        public T FindByName<T>(string name) => (T) (object) children.FirstOrDefault(i => i is T && i.Name == name);
        public IEnumerator<ItemValue> GetEnumerator() => children.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public ItemValue this[string name] => children.FirstOrDefault(el => el.Name == name);
    }
}

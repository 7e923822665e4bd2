/*
 * Presents a container node's children as ChildView entries tied to an EntityCollection, and
 * stores new entries back into that container. Reading wraps each stored item on demand: bound
 * items become DocumentNodes and document links become DataRecords, and both take whatever
 * Document holds at that moment. Adding a DataRecord first turns it into a DocumentLink to its
 * inner handle, and only then stores it. GetPayload and FindCollection write and read the
 * collection as a length-prefixed byte block. The small static helpers at the end do the casts
 * that the other members route through.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Addressing;
using App.Graphing.Addressing;
using App.Graphing.Data;
using DocumentModel;
using Documents;
using Elements2;
using ElementSets;
using Model2;
using Nodes;
using NodeTrees;
using ParentRefs;
using SollaBex.Core.Metadata;
using MapTreeEntries;

namespace Items
{
    public class NodeCollection : IEnumerable<ChildView>
    {
        TreeSynchronizer parent;

        /// <summary>
        /// The container that every member reads and writes; SetNodeList replaces it outright.
        /// </summary>
        ContainerNode nodeList;

        EntityCollection document;

        /// <summary>
        /// Any item that is neither a BoundItem nor a DocumentLink, null included, gives null, so
        /// enumeration and the indexers can yield null entries.
        /// </summary>
        protected ChildView CreateEntry(ItemValue item)
        {
            ChildView result;

            result = null;

            if ((item is BoundItem))
            {
                DocumentNode node = new DocumentNode(item as BoundItem);
                SetEntryDocument(node, Document);
                result = node;
            }
            else if ((item is DocumentLink))
            {
                DocumentLink link = item as DocumentLink;
                result = (ChildView)BindHost(ReadValue(link), Document);
            }

            return result;
        }

        public int CountNodes()
        {
            return GetCountOf(GetNodeList());
        }

        public string Name
        {
            get
            {
                return (string)GetNodeName(GetNodeList());
            }
            set
            {
                SetNodeName(GetNodeList(), value);
            }
        }

        public bool System
        {
            get
            {
                // System lives on the underlying map node, not on the container, so that node must
                // be a MapTreeNode or the cast throws.
                return ((MapTreeNode)GetMapNode(GetNodeList())).System;
            }
            set
            {
                ((MapTreeNode)GetMapNode(GetNodeList())).System = value;
            }
        }

        public TreeSynchronizer Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        public ContainerNode GetNodeList()
        {
            return nodeList;
        }

        protected void SetNodeList(ContainerNode list)
        {
            nodeList = list;
        }

        public EntityCollection Document
        {
            get { return document; }
            set { document = value; }
        }

        public NodeCollection(ContainerNode list)
        {
            SetNodeList(list);
        }

        /// <summary>
        /// A new, empty folder of that name in the document.
        /// </summary>
        public NodeCollection(string name, EntityCollection document)
            : this(new GuardedNodeList(new MapTreeNode { Name = name, NodeGuid = global::System.Guid.NewGuid() }, document))
        {
            // Document is set after the chained constructor, which only stores the list; each call
            // gives the new map node a fresh Guid, so two folders with the same name are still
            // distinct nodes.
            Document = document;
        }

        public void AddEntry(ChildView entry)
        {
            // A record is stored as a link to its inner handle in this document, and that link
            // replaces its own item, so the item added below is the new link.
            if ((entry is DataRecord))
            {
                SetEntryItem(entry, new DocumentLink(
                    (MapEntity)(GetHostedItem(entry as DataRecord)),
                    Document));
                SetHostDocument(entry as DataRecord, Document);
            }
            else if ((entry is DocumentNode))
            {
                SetEntryDocument(entry as DocumentNode, Document);
            }

            // Entries of any other type are stored with the item they already carry.
            AddToStore(GetNodeList(), GetEntryItem(entry));
        }

        public void SetName(string name)
        {
            SetNodeName(GetNodeList(), name);
        }

        public ChildView[] ToEntryArray()
        {
            // Goes through EnumerateDescendants rather than the container's own enumeration used
            // by GetEnumerator, and wraps every item as a DocumentNode with no link case.
            return GetNodeList().EnumerateDescendants()
                .Select(ToDocumentNode).ToArray();
        }

        /// <summary>
        /// Takes the child of that name (a map or a group) out of the collection, and a map out of
        /// the document too; without such a child the collection stays as it is.
        /// </summary>
        public void ApplyName(string name)
        {
            ItemValue item = (ItemValue)GetNodeByName(GetNodeList(), name);
            if (item == null)
            {
                return;
            }
            // The item leaves the container before a map is detached; with no Document set, the
            // map only leaves the collection.
            RemoveFromStore(GetNodeList(), item);
            if (item is DocumentLink && Document != null)
            {
                Document.Detach((Content.ContentNode)((DocumentLink)item).GetEntity());
            }
        }

        public void RemoveEntry(ChildView entry)
        {
            RemoveFromStore(GetNodeList(), GetEntryItem(entry));
        }

        public DocumentNode CreateNamedEntry(DataRecord record, string name)
        {
            // The record's inner handle is resolved through the container as an Inner bound item,
            // and the new node gets this collection's Document.
            DocumentNode node = new DocumentNode(
                GetNodeList().ResolveItem((MapEntity)(GetHostedItem(record)),
                    BoundItem.BoundItemKind.Inner));

            SetEntryDocument(node, Document);

            return node;
        }

        /// <summary>
        /// Puts the navigator's map in the place of the child of that name.
        /// </summary>
        public void SetNameWithOptions(string name, PageNavigator navigator)
        {
            // Removal runs first, so the name lookup finds the old child and not the navigator
            // just added; a name with no child only adds the navigator.
            ApplyName(name);
            AddEntry(navigator);
        }

        public ChildView this[string name]
        {
            get
            {
                return CreateEntry((ItemValue)GetNodeByName(GetNodeList(), name));
            }
        }

        public ChildView this[int index]
        {
            get
            {
                // Position follows the container's enumeration order, which is the same order
                // GetEnumerator gives.
                return CreateEntry(
                    GetNodeList().ElementAt(index));
            }
        }

        /// <summary>
        /// The collection as a map-list file holds it: its length, name, system flag and the
        /// records of its maps (DataRecord.Save); records that save nothing are left out.
        /// </summary>
        public byte[] GetPayload()
        {
            // Only enumerated entries that are DataRecords are saved, and the count written below
            // is that of the non-null records, so it matches what follows.
            byte[][] records = this.OfType<DataRecord>().Select(record => record.Save()).Where(record => record != null).ToArray();
            global::System.IO.MemoryStream stream = new global::System.IO.MemoryStream();
            global::System.IO.BinaryWriter writer = new global::System.IO.BinaryWriter(stream);
            // Four placeholder bytes, overwritten at the end with the total length, which counts
            // these four bytes too.
            writer.Write(0);
            writer.Write(Name ?? "");
            writer.Write(System);
            writer.Write(records.Length);
            foreach (byte[] record in records)
            {
                // Record bytes are written raw, without a length prefix, so each record must mark
                // its own extent for PageNavigator.Create to step over it.
                writer.Write(record);
            }
            writer.Flush();
            byte[] payload = stream.ToArray();
            // For name "A", System false and no records: 4 bytes, plus 2 for the length-prefixed
            // string, plus 1 for the bool, plus 4 for the count, gives 11, so the first int
            // becomes 11.
            global::System.BitConverter.GetBytes(payload.Length).CopyTo(payload, 0);
            return payload;
        }

        /// <summary>
        /// Reads back a collection that GetPayload wrote at start: a new collection of that name
        /// in the context document, its maps attached to it; found is the number of bytes read.
        /// </summary>
        public static NodeCollection FindCollection(object source, int start, out int found, object context)
        {
            byte[] data = (byte[])source;
            // found is the block's total length including its own four bytes, so the reader covers
            // the found - 4 bytes that follow them.
            found = global::System.BitConverter.ToInt32(data, start);
            global::System.IO.BinaryReader reader = new global::System.IO.BinaryReader(new global::System.IO.MemoryStream(data, start + 4, found - 4));
            NodeCollection collection = new NodeCollection(reader.ReadString(), (EntityCollection)context);
            collection.System = reader.ReadBoolean();
            int count = reader.ReadInt32();
            // Turns the reader's position into an absolute index into data, because the records
            // are parsed from data directly and not through the reader. With the 11-byte block at
            // start 0, position 7 gives offset 11, the block's end, which matches zero records.
            int offset = start + 4 + (int)reader.BaseStream.Position;
            for (int index = 0; index < count; index++)
            {
                int length;
                collection.AddEntry(PageNavigator.Create(data, offset, out length, context));
                offset += length;
            }

            return collection;
        }

        /// <summary>
        /// Each enumeration builds fresh views over the current children, so views are not cached
        /// or shared between calls.
        /// </summary>
        public IEnumerator<ChildView> GetEnumerator()
        {
            return GetNodeList()
                .Select(CreateEntry).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        DocumentNode ToDocumentNode(BoundItem item)
        {
            DocumentNode node = new DocumentNode(item);

            SetEntryDocument(node, Document);

            return node;
        }

        /// <summary>
        /// These helpers take object and cast to the concrete types, so a value of another type
        /// fails with an InvalidCastException here rather than at the call site.
        /// </summary>
        internal static void SetEntryDocument(object node, object owner) => ((DocumentNode)node).Document = (EntityCollection)owner;

        internal static object ReadValue(object link) => ((DocumentLink)link).GetEntity();

        internal static object BindHost(object value, object owner) => DataRecord.Create(value, owner);

        internal static int GetCountOf(object list) => ((ContainerNode)list).ChildCount();

        internal static object GetNodeName(object list) => ((ContainerNode)list).Name;

        internal static void SetNodeName(object list, object name) => ((ContainerNode)list).Name = (string)name;

        internal static object GetMapNode(object list) => ((ContainerNode)list).Node;

        internal static object GetHostedItem(object record) => ((DataRecord)record).GetInnerHandle();

        internal static void SetEntryItem(object entry, object item) => ((ChildView)entry).Item = (ItemValue)item;

        internal static void SetHostDocument(object record, object owner) => ((DataRecord)record).Document = (EntityCollection)owner;

        internal static object GetEntryItem(object entry) => ((ChildView)entry).Item;

        internal static void AddToStore(object list, object item) => ((ContainerNode)list).Add((ItemValue)item);

        internal static void RemoveFromStore(object list, object item) => ((ContainerNode)list).Remove((ItemValue)item);

        internal static object GetNodeByName(object list, object name) => ((ContainerNode)list)[(string)(name)];
    }
}

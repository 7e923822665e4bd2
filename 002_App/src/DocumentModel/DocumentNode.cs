/*
 * Wraps a bound item and the entity collection it belongs to as a tree node, and passes list
 * operations through to that item. Child access walks the item's link entries: it resolves each
 * one into a record tied to this node's document, and adding a child creates a new link for that
 * document. Many static helpers do the casts between the loosely typed values. Equality and
 * hashing use the context, document, system flag and item together, but the equality operator
 * compares only the item references.
 */
namespace DocumentModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using System.Collections;
    using System.Runtime.CompilerServices;
    public partial class DocumentNode : MapTreeEntries.ChildView, IEquatable<DocumentNode>
    {
        private Contexts2.ObjectLink context;
        private Documents.EntityCollection document;
        private bool isSystem;
        /// <summary>
        /// Most members reach the node's contents through this field. The helpers treat it as a
        /// container node or a bound item, depending on the call.
        /// </summary>
        private Elements2.BoundItem item;

        /// <summary>
        /// A null argument is unequal and the same reference is equal. Otherwise all four fields
        /// must match by object.Equals, so two wrappers over equal items can still differ by
        /// document or system flag.
        /// </summary>
        public bool Equals(DocumentNode a)
        {
            if (IsSameReference(null, a))
            {
                return false;
            }

            if (IsSameReference(this, a))
            {
                return true;
            }

            return AreEqual(this.GetContext(), GetOwnerObject(a))
                && AreEqual(this.Document, GetDocumentOf(a))
                && this.System.Equals(GetIsSystemOf(a))
                && AreEqual(this.GetItem(), GetItemOf(a));
        }

        public override bool Equals(object a)
        {
            if (IsSameReference(null, a))
            {
                return false;
            }

            if (IsSameReference(this, a))
            {
                return true;
            }

            // The runtime types must match exactly, so an instance of a derived type never equals
            // a DocumentNode here.
            if (TypesDiffer(a.GetType(), GetTypeOf(this)))
            {
                return false;
            }

            return this.Equals((DocumentNode)a);
        }

        public override int GetHashCode()
        {
            // This combines the same four fields that Equals compares, so equal nodes hash alike.
            // A null field counts as 0. For a context hashing to 1 with the other fields null or
            // false, the value runs 1, 397, 157609, then 62570773. Larger values wrap, because
            // overflow is unchecked by default.
            int hash = this.GetContext() != null ? this.GetContext().GetHashCode() : 0;
            hash = hash * 397 ^ (this.Document != null ? this.Document.GetHashCode() : 0);
            hash = hash * 397 ^ this.System.GetHashCode();
            hash = hash * 397 ^ (this.GetItem() != null ? this.GetItem().GetHashCode() : 0);
            return hash;
        }

        public Contexts2.ObjectLink GetContext()
        {
            return context;
        }

        public void SetContext(Contexts2.ObjectLink a)
        {
            context = a;
        }

        public Documents.EntityCollection Document
        {
            get
            {
                return document;
            }

            set
            {
                document = value;
            }
        }

        /// <summary>
        /// This takes the link at position a among the item's link entries and resolves its entity
        /// into a record for this document. It then sets the record's Document. ElementAt throws
        /// when a is past the last link. The result is null if the record is not an IElement.
        /// </summary>
        public Lists3.IElement FindElement(int a)
        {
            App.Graphing.Addressing.DataRecord record = (App.Graphing.Addressing.DataRecord)ResolveItem(GetInnerValue(((IEnumerable)this.GetItem()).OfType<Nodes.DocumentLink>().ElementAt(a)), this.Document);
            SetItemDocument(record, this.Document);
            return (object)record as Lists3.IElement;
        }

        public Lists3.IElement FindByAddress(int a)
        {
            // This finds the first link whose entity Address equals a and returns null when none
            // matches. Unlike FindElement, it does not set Document on the resolved record.
            Nodes.DocumentLink link = ((IEnumerable)this.GetItem()).OfType<Nodes.DocumentLink>().FirstOrDefault(el => ((Addressing.MapEntity)GetInnerValue(el)).Address == a);
            if (link == null)
            {
                return null;
            }

            return ResolveItem(GetInnerValue(link), this.Document) as Lists3.IElement;
        }

        /// <summary>
        /// The node's item becomes the parent node of the element's inner handle, bound to b. If a
        /// is not a MapRecordAdapter, c is null and the handle call on it throws.
        /// </summary>
        public DocumentNode(Lists3.IElement a, Documents.EntityCollection b)
        {
            InitializeInstance(this);
            MapRecordAdapters.MapRecordAdapter c = (object)a as MapRecordAdapters.MapRecordAdapter;
            this.SetItem(new Elements2.BoundItem((Nodes.DocumentLink)GetReferenceTarget(GetItemIdentity(c)), b));
            this.Document = b;
        }

        public DocumentNode(Elements2.BoundItem a)
        {
            InitializeInstance(this);
            this.SetItem(a);
        }

        /// <summary>
        /// The element is first moved to this node's document, and then given a new link for that
        /// document as its Item. That Item is what gets added, so the assignment must come before
        /// the add. This method returns true in every case.
        /// </summary>
        public bool TryAddElement(Lists3.IElement a)
        {
            MapRecordAdapters.MapRecordAdapter element = (object)a as MapRecordAdapters.MapRecordAdapter;
            SetItemDocument(element, this.Document);
            SetItemValueOf(element, new Nodes.DocumentLink((Addressing.MapEntity)GetItemIdentity(element), this.Document));
            AddToCollection(this.GetItem(), GetItemValueOf(element));
            return true;
        }

        public void InsertAt(int a, Contexts2.ObjectLink b)
        {
            // The context is turned into a node by CreateNode before it is handed to the item
            // along with the index.
            InsertIntoItem(this.GetItem(), a, GetContextValue(b));
        }

        public void AddItem(Contexts2.ObjectLink a)
        {
            AttachElement(this.GetItem(), GetContextValue(a));
        }

        /// <summary>
        /// The second map takes the first one's place in the group.
        /// </summary>
        public void ReplaceElement(Lists3.IElement a, Lists3.IElement b)
        {
            RemoveElement(a);
            TryAddElement(b);
        }

        public void RemoveElement(Lists3.IElement a)
        {
            // This removes the element's current Item value. That value is the link that
            // TryAddElement assigned, so an element whose Item was replaced since then may not be
            // found.
            RemoveFromCollection(this.GetItem(), GetItemValueOf((object)a as MapRecordAdapters.MapRecordAdapter));
        }

        public string Name
        {
            get
            {
                return (string)GetNameOf(this.GetItem());
            }

            set
            {
                // The new name is stored on the item first, so each child read back in
                // PropagateName gets the updated value.
                SetNameOf(this.GetItem(), value);
                this.PropagateName();
            }
        }

        /// <summary>
        /// This writes the node's name onto every child record by index. Each FindElement call
        /// walks the links from the start, so the loop is quadratic in the child count. The loop
        /// needs ChildCount to match the number of link entries.
        /// </summary>
        private void PropagateName()
        {
            int e;
            for (e = 0; e < this.GetCount(); e++) {
                SetItemName((object)this.FindElement(e) as MapRecordAdapters.MapRecordAdapter, this.Name);
            }
        }

        public Model2.ItemValue Item
        {
            get
            {
                return this.GetItem();
            }

            set
            {
                // The value is cast with "as", so anything that is not a BoundItem leaves the node
                // with a null item.
                this.SetItem((object)value as Elements2.BoundItem);
            }
        }

        public int GetCount()
        {
            return GetCountOf(this.GetItem());
        }

        public Actions.ItemKind GetKind()
        {
            // The enum is cast by its underlying value between the two kind types, and SetKind
            // does the reverse. Both types must keep matching numeric values.
            return (Actions.ItemKind)GetKindOf(this.GetItem());
        }

        public void SetKind(Actions.ItemKind a)
        {
            SetKindOf(this.GetItem(), (Elements2.BoundItem.BoundItemKind)a);
        }

        /// <summary>
        /// A null equals only a null. Otherwise the two nodes' items are compared by reference,
        /// because the operands are typed as object. Both arguments must be DocumentNode, or the
        /// cast inside GetItemOf throws.
        /// </summary>
        public static bool op_Equality(object a, object b)
        {
            if (a == null)
            {
                return b == null;
            }

            if (b == null)
            {
                return false;
            }

            return GetItemOf(a) == GetItemOf(b);
        }

        public static bool op_Inequality(object a, object b)
        {
            return !IsEqualTo(a, b);
        }

        public Items.NodeCollection Parent
        {
            get
            {
                // If the parent is not a guarded node list, it is wrapped with this node's
                // document. The wrapper gets null if that parent is not an ArchiveEntry. A guarded
                // list is wrapped directly as a container.
                if (!(GetParentOf(this.GetItem()) is NodeTrees.GuardedNodeList))
                {
                    return new ParentRefs.TreeSynchronizer(GetParentOf(this.GetItem()) as Blocks.ArchiveEntry, this.Document);
                }

                return new Items.NodeCollection((ElementSets.ContainerNode)(GetParentOf(this.GetItem()) as NodeTrees.GuardedNodeList));
            }

            set
            {
            }
        }

        public byte[] Save()
        {
            return null;
        }

        public static DocumentNode TryCreate(object a, int b, out int c, object d)
        {
            c = 0;
            return null;
        }

        public MapTreeElementKinds.ElementType Type
        {
            get
            {
                // This property returns the same ElementType, underlying value 1, whatever the
                // node's state.
                return (MapTreeElementKinds.ElementType)1;
            }
        }

        public bool System
        {
            get
            {
                return isSystem;
            }

            set
            {
                isSystem = value;
            }
        }

        public Elements2.BoundItem GetItem()
        {
            return item;
        }

        public void SetItem(Elements2.BoundItem a)
        {
            item = a;
        }

        /// <summary>
        /// The helpers below each cast their object arguments to a fixed type. A value of any other
        /// type throws InvalidCastException, and a null target throws on member access.
        /// </summary>
        internal static bool IsSameReference(object a, object b)
        {
            return object.ReferenceEquals(a, b);
        }

        internal static object GetOwnerObject(object a)
        {
            return ((DocumentNode)a).GetContext();
        }

        internal static bool AreEqual(object a, object b)
        {
            return object.Equals(a, b);
        }

        internal static object GetDocumentOf(object a)
        {
            return ((DocumentNode)a).Document;
        }

        internal static bool GetIsSystemOf(object a)
        {
            return ((DocumentNode)a).System;
        }

        internal static object GetItemOf(object a)
        {
            return ((DocumentNode)a).GetItem();
        }

        internal static global::System.Type GetTypeOf(object a)
        {
            return a.GetType();
        }

        internal static bool TypesDiffer(global::System.Type a, global::System.Type b)
        {
            return a != b;
        }

        internal static object GetInnerValue(object a)
        {
            return ((Nodes.DocumentLink)a).GetEntity();
        }

        /// <summary>
        /// The record is built from an entity and a document. The callers pass the link's entity
        /// and this node's Document.
        /// </summary>
        internal static object ResolveItem(object a, object b)
        {
            return App.Graphing.Addressing.DataRecord.Create(a, b);
        }

        internal static void SetItemDocument(object a, object b)
        {
            ((App.Graphing.Addressing.DataRecord)a).Document = (Documents.EntityCollection)b;
        }

        internal static object GetItemIdentity(object a)
        {
            return ((App.Graphing.Addressing.DataRecord)a).GetInnerHandle();
        }

        internal static object GetReferenceTarget(object a)
        {
            return ((Addressing.MapEntity)a).GetParentNode();
        }

        internal static void SetItemValueOf(object a, object b)
        {
            ((App.Graphing.Addressing.DataRecord)a).Item = (Model2.ItemValue)b;
        }

        internal static object GetItemValueOf(object a)
        {
            return ((App.Graphing.Addressing.DataRecord)a).Item;
        }

        internal static void AddToCollection(object a, object b)
        {
            ((ElementSets.ContainerNode)a).Add((Model2.ItemValue)b);
        }

        internal static object GetContextValue(object a)
        {
            return ((Contexts2.ObjectLink)a).CreateNode();
        }

        internal static void InsertIntoItem(object a, int b, object c)
        {
            ((Elements2.BoundItem)a).PropagateChanges(b, (Children.EntityContext)c);
        }

        internal static void AttachElement(object a, object b)
        {
            ((Elements2.BoundItem)a).RevertAll((Children.EntityContext)b);
        }

        internal static void RemoveFromCollection(object a, object b)
        {
            ((ElementSets.ContainerNode)a).Remove((Model2.ItemValue)b);
        }

        internal static object GetNameOf(object a)
        {
            return ((ElementSets.ContainerNode)a).Name;
        }

        internal static void SetNameOf(object a, object b)
        {
            ((ElementSets.ContainerNode)a).Name = (string)b;
        }

        internal static void SetItemName(object a, object b)
        {
            ((App.Graphing.Addressing.DataRecord)a).Name = (string)b;
        }

        internal static int GetCountOf(object a)
        {
            return ((ElementSets.ContainerNode)a).ChildCount();
        }

        internal static Elements2.BoundItem.BoundItemKind GetKindOf(object a)
        {
            return ((Elements2.BoundItem)a).Type;
        }

        internal static void SetKindOf(object a, Elements2.BoundItem.BoundItemKind b)
        {
            ((Elements2.BoundItem)a).Type = b;
        }

        internal static bool IsEqualTo(object a, object b)
        {
            return op_Equality(a, b);
        }

        internal static object GetParentOf(object a)
        {
            return ((ElementSets.ContainerNode)a).Parent;
        }
        /// <summary>
        /// This does nothing. Both constructors call it before setting any state.
        /// </summary>
        internal static void InitializeInstance(object a) { }
    }
}

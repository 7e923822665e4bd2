/*
 * Adapts a map data provider to the record and element interfaces by keeping it as an untyped
 * object and casting it back in every member. Scale, offset and title read or write provider
 * properties, Item goes through MapEntity parent-node methods, and the document pair wraps or
 * unwraps the provider's Owner. Each matrix method turns an ObjectLink into an EntityContext
 * through CreateNode. It then either wraps a provider result in a MatrixWrapper or passes an
 * unwrapped ArrayMatrix to a provider write method.
 */
using System.Runtime.CompilerServices;
using Addressing;
using App.Graphing.Addressing;
using App.Graphing.Matrices;
using App.Maps;
using ArrayMatrices;
using Children;
using Contexts2;
using DocumentModel;
using Elements2;
using Lists3;
using Matrices2;
using Model2;
using Nodes;

namespace MapRecordAdapters
{
    public abstract class MapRecordAdapter : DataRecord, IElement
    {
        /// <summary>
        /// Typed as object, so each member casts it. Item also needs it to be a MapEntity, or that
        /// cast throws InvalidCastException.
        /// </summary>
        private readonly object source;

        protected MapRecordAdapter(MapDataProvider source) : base(source)
        {
            this.source = source;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetScale()
        {
            // Scale is the provider's Minimum itself, so SetScale(2.5) makes Minimum 2.5.
            return (double)((MapDataProvider)source).Minimum;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetScale(double a)
        {
            ((MapDataProvider)source).Minimum = (double)a;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetOffset()
        {
            return (double)((MapDataProvider)source).Maximum;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetOffset(double a)
        {
            ((MapDataProvider)source).Maximum = (double)a;
        }

        public override ItemValue Item
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (ItemValue)((MapEntity)source).GetParentNode();
            }

            // A value that is not a DocumentLink becomes null through the as-cast instead of
            // throwing.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                ((MapEntity)source).SetParentNode((object)value as DocumentLink);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetTitle2()
        {
            return (string)((MapDataProvider)source).Label;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DocumentNode ResolveDocument()
        {
            // With no Owner the result is null. Otherwise each call builds a new DocumentNode that
            // takes this record's Document.
            if (((MapDataProvider)source).Owner == null)
                return null;
            DocumentNode value = new DocumentNode((BoundItem)((MapDataProvider)source).Owner);
            value.Document = Document;
            return value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AssignDocument(DocumentNode a)
        {
            // A null argument clears Owner; otherwise Owner becomes the node's item cast to
            // BoundItem.
            bool value = !(a == null);
            ((MapDataProvider)source).Owner = (BoundItem)((!value) ? null : a.GetItem());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MatrixWrapper ListChildren(ObjectLink a)
        {
            // CreateNode runs on every call, so each query works on a freshly built context.
            return new MatrixWrapper((MatrixBase)((MapDataProvider)source).ComputeDifference((EntityContext)((ObjectLink)a).CreateNode()));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MatrixWrapper ListSiblings(ObjectLink a)
        {
            return new MatrixWrapper((MatrixBase)((MapDataProvider)source).ComputeRemainder((EntityContext)((ObjectLink)a).CreateNode()));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MatrixWrapper GetValues(ObjectLink a)
        {
            return new MatrixWrapper((MatrixBase)((MapDataProvider)source).GetValues((EntityContext)((ObjectLink)a).CreateNode()));
        }

        /// <summary>
        /// The wrapped matrix must be an ArrayMatrix, or the cast throws before anything is
        /// written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InsertEntry(ObjectLink a, MatrixWrapper b)
        {
            ((MapDataProvider)source).WriteValues((EntityContext)((ObjectLink)a).CreateNode(), (ArrayMatrix)((MatrixWrapper)b).GetMatrix());
        }

        /// <summary>
        /// Removes nothing here: the unwrapped matrix goes to the provider's WriteScaledValues.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveEntry(ObjectLink a, MatrixWrapper b)
        {
            ((MapDataProvider)source).WriteScaledValues((EntityContext)((ObjectLink)a).CreateNode(), (ArrayMatrix)((MatrixWrapper)b).GetMatrix());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReplaceEntry(ObjectLink a, MatrixWrapper b)
        {
            ((MapDataProvider)source).WriteRaw((EntityContext)((ObjectLink)a).CreateNode(), (ArrayMatrix)((MatrixWrapper)b).GetMatrix());
        }

        /// <summary>
        /// Only the context is passed on; WriteOriginal gets no matrix.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteItem(ObjectLink a)
        {
            ((MapDataProvider)source).WriteOriginal((EntityContext)((ObjectLink)a).CreateNode());
        }
    }
}

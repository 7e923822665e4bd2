/*
 * Exposes a map entity view as a DataRecord, routing navigation and the Item property through the
 * MapEntity returned by GetInnerHandle. GetNavigator starts a PageNavigator at that entity's block
 * key and hands it this record's Document. Item reads and writes the entity's parent node.
 */
using App.Dumps;
using App.Graphing.Addressing;
using App.Graphing.Data;
using Addressing;
using Documents;
using Model2;
using Nodes;

namespace DocumentItems
{
    public class DocumentWrapper : DataRecord
    {
        private readonly object handle;

        public DocumentWrapper(MapViewModels.MapEntityView a) : base(a)
        {
            handle = a;
        }

        public override PageNavigator GetNavigator()
        {
            PageNavigator a;

            // The inner handle must be a MapEntity; GetOrCreateEntity supplies the start key, and
            // no dump buffer is passed.
            a = new PageNavigator((BlockStartKey)ReadHandle(GetInnerHandle()), (DumpBuffer)null);
            WriteDocument(a, Document);
            return a;
        }

        public override ItemValue Item
        {
            get
            {
                return (ItemValue)ReadItemValue(GetInnerHandle());
            }
            set
            {
                // A value that is not a DocumentLink becomes null through the as cast, so the
                // parent node is set to null instead of the assignment failing.
                ApplyItem(GetInnerHandle(), (object)value as DocumentLink);
            }
        }

        public override byte[] Save()
        {
            return null;
        }

        public static DocumentWrapper TryOpen(object a, int b, out int c)
        {
            c = 0;
            return null;
        }

        internal static object ReadItemValue(object a)
        {
            return ((MapEntity)a).GetParentNode();
        }

        internal static object ReadHandle(object a)
        {
            return ((MapEntity)a).GetOrCreateEntity();
        }

        internal static void WriteDocument(object a, object b)
        {
            ((DataRecord)a).Document = (EntityCollection)b;
        }

        internal static void ApplyItem(object a, object b)
        {
            ((MapEntity)a).SetParentNode((DocumentLink)b);
        }
    }
}

/*
 * Adapts a DerivedMapDataProvider to a MapRecordAdapter, giving access to its X axis as an Axis
 * and to page navigation. The provider is kept in state and treated as a MapEntity by the static
 * helpers, so it must be one at runtime. GetWrapper builds the Axis lazily through
 * DataRecord.CreateWrapper and caches it in wrapper. SetWrapper pushes the axis's cursor back to
 * the provider and replaces the cache.
 */
using App.Dumps;
using App.Graphing.Addressing;
using App.Graphing.Data;
using App.Maps.Derived;
using Addressing;
using Axes;
using Documents;
using Items3;
using MapRecordAdapters;

namespace DocumentSaving
{
    public class DocumentBinder : MapRecordAdapter
    {
        /// <summary>
        /// Cached Axis for the provider's X axis; null until GetWrapper or SetWrapper first runs.
        /// </summary>
        private object wrapper;
        private DerivedMapDataProvider state;

        public DocumentBinder(DerivedMapDataProvider a) : base(a)
        {
            SetState(a);
        }

        public DerivedMapDataProvider GetState()
        {
            return state;
        }

        private void SetState(DerivedMapDataProvider a)
        {
            state = a;
        }

        public Axis GetWrapper()
        {
            object a;
            Axis b;

            a = wrapper;
            if (a == null)
            {
                // Only the first call reads the provider; later calls return the cached axis even
                // if other code has since changed the provider's X axis.
                a = Wrap(ReadRawValue(GetState()));
            }
            b = (Axis)a;
            wrapper = a;
            return b;
        }

        public void SetWrapper(Axis a)
        {
            // The provider receives the AxisWrapper from Cursor, so for a RangeAdapter it gets the
            // same series object the adapter reads from.
            WriteWrapper(GetState(), Unwrap(a));
            wrapper = a;
        }

        public override PageNavigator GetNavigator()
        {
            PageNavigator a;

            // Same navigation setup as DocumentWrapper, but the start key comes from the provider
            // held in state.
            a = new PageNavigator((BlockStartKey)ReadHandleValue(GetState()), (DumpBuffer)null);
            WriteDocumentValue(a, Document);
            return a;
        }

        public override byte[] Save()
        {
            return null;
        }

        public static DocumentBinder TryOpen(object a, int b, out int c, object d)
        {
            c = 0;
            return null;
        }

        internal static object ReadRawValue(object a)
        {
            return ((MapEntity)a).GetXAxis();
        }

        internal static object Wrap(object a)
        {
            return DataRecord.CreateWrapper(a);
        }

        internal static object Unwrap(object a)
        {
            return ((Axis)a).Cursor();
        }

        internal static void WriteWrapper(object a, object b)
        {
            ((MapEntity)a).SetXAxis((AxisWrapper)b);
        }

        internal static object ReadHandleValue(object a)
        {
            return ((MapEntity)a).GetOrCreateEntity();
        }

        internal static void WriteDocumentValue(object a, object b)
        {
            ((DataRecord)a).Document = (EntityCollection)b;
        }
    }
}

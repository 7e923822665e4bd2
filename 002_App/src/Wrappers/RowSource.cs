/*
 * Answers owner-data callbacks for a checked list by routing group queries to the list's
 * VirtualGroups object. Each callback casts the stored list when it is used. The static helpers
 * take that object untyped and cast it to IVirtualGroups, so a VirtualGroups value that does not
 * implement that interface makes the call throw InvalidCastException. Item get and set are not
 * served.
 */
using System;
using System.Runtime.InteropServices;

namespace Wrappers
{
    [Guid("6FC61F50-80E8-49b4-B200-3F38D3865ABD")]
    class RowSource : Interop.IOwnerDataCallback
    {
        /// <summary>
        /// Held as object and cast at each call; LookupIndex needs it to be both a CheckedListBase
        /// and an ObjectListView.
        /// </summary>
        private object _list;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RowSource(Platform.CheckedListBase list)
        {
            _list = list;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetItem(int itemIndex, out Interop.NativeMethods.NativePoint color)
        {
            // Reading items is unsupported; any caller gets NotSupportedException.
            throw new NotSupportedException();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetItem(int itemIndex, Interop.NativeMethods.NativePoint color)
        {
            throw new NotSupportedException();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LookupIndex(int itemIndex, int record, out int value)
        {
            // itemIndex selects the group from RowGroups, then VirtualGroups maps position record
            // within that group to the value returned.
            value = GetGroupMember(((Platform.CheckedListBase)_list).VirtualGroups, ((Platform.ObjectListView)_list).RowGroups[itemIndex], record);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ReadCount(int itemIndex, int record, out int virtualIndex)
        {
            // record is not used; only itemIndex decides the result.
            virtualIndex = GetGroup(((Platform.CheckedListBase)_list).VirtualGroups, itemIndex);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetVirtualRecordCount(int itemIndex, out int recordCount)
        {
            // Reports one record for every item, whatever itemIndex is.
            recordCount = 1;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CopyRegion(Interop.NativeMethods.LvItemIndex newOrder, Interop.NativeMethods.LvItemIndex oldOrder)
        {
            // Unpacks both ranges into group and item numbers and forwards them to CacheHint, new
            // range first, then old.
            ApplyRegion(((Platform.CheckedListBase)_list).VirtualGroups, newOrder.Group, newOrder.Item, oldOrder.Group, oldOrder.Item);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetGroupMember(object source, object element, int record)
        {
            return ((Platform.IVirtualGroups)source).GetGroupMember((Elements.Element)element, record);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetGroup(object source, int itemIndex)
        {
            return ((Platform.IVirtualGroups)source).GetGroup(itemIndex);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplyRegion(object source, int newFirst, int newSecond, int oldFirst, int oldSecond)
        {
            ((Platform.IVirtualGroups)source).CacheHint(newFirst, newSecond, oldFirst, oldSecond);
        }
    }
}

using System;
using System.Runtime.InteropServices;

namespace Interop
{
    /// <summary>
    /// The list view's questions about the rows of a virtual list shown in groups
    /// (IOwnerDataCallback): a row's place, the n-th row of a group, the groups of a row, the
    /// rows about to be shown.
    /// </summary>
    [ComImport]
    [Guid("44C09D56-8D3B-419D-A462-7B956B105B47")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IOwnerDataCallback
    {
        void GetItem(int itemIndex, out NativeMethods.NativePoint position);

        void SetItem(int itemIndex, NativeMethods.NativePoint position);

        void LookupIndex(int groupIndex, int n, out int itemIndex);

        void ReadCount(int itemIndex, int occurrence, out int groupIndex);

        void GetVirtualRecordCount(int itemIndex, out int occurrenceCount);

        void CopyRegion(NativeMethods.LvItemIndex from, NativeMethods.LvItemIndex to);
    }

    internal static partial class NativeMethods
    {
        /// <summary>A point (POINT).</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NativePoint
        {
            public int X;
            public int Y;
        }

        /// <summary>A row of a list view shown in groups (LVITEMINDEX): its index and its group's.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct LvItemIndex
        {
            public int Group;
            public int Item;
        }
    }
}

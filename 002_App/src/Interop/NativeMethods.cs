using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Interop
{
    /// <summary>Calls into the Windows list-view control.</summary>
    internal static partial class NativeMethods
    {
        private const int LVM_FIRST = 0x1000;
        private const int LVM_GETSELECTEDCOLUMN = LVM_FIRST + 174;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        /// <summary>The column the list view shows as its sort column, or -1.</summary>
        public static int GetSortIndex(object listView)
        {
            return (int)SendMessage(((Control)listView).Handle, LVM_GETSELECTEDCOLUMN, 0, 0);
        }
    }
}

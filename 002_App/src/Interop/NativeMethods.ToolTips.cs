using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Interop
{
    /// <summary>Calls into Windows windows and the tooltip control, and the structures they take.</summary>
    internal static partial class NativeMethods
    {
        /// <summary>
        /// Windows show command that displays the window without activating it.
        /// </summary>
        private const int SW_SHOWNOACTIVATE = 4;
        private const int SWP_NOSIZE = 1;
        private const int SWP_NOMOVE = 2;
        /// <summary>
        /// SetWindowPos flags: keep size, keep position, do not activate.
        /// </summary>
        private const int SWP_NOACTIVATE = 16;
        /// <summary>
        /// Handle value -1 puts the window in the topmost band.
        /// </summary>
        private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowLong(IntPtr hWnd, int index);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SetWindowLong(IntPtr hWnd, int index, int value);

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessageString(IntPtr hWnd, int msg, int wParam, string lParam);

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessageWithHandle(IntPtr hWnd, int msg, IntPtr wParam, int lParam);

        /// <summary>
        /// Passed by reference, In and Out, so the control can fill the fields.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessageToolInfo(IntPtr hWnd, int msg, int wParam, [In, Out] ToolInfo lParam);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int command);

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr after, int x, int y, int width, int height, int flags);

        /// <summary>Shows the window without taking the focus.</summary>
        public static void ShowWithoutActivate(object window)
        {
            ShowWindow(((IWin32Window)window).Handle, SW_SHOWNOACTIVATE);
        }

        /// <summary>Puts the window above every window that is not topmost, keeping its place and size.</summary>
        public static bool MakeTopMost(object window)
        {
            // The zero place and size are ignored because of SWP_NOSIZE and SWP_NOMOVE.
            return SetWindowPos(((IWin32Window)window).Handle, HWND_TOPMOST, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_NOACTIVATE);
        }

        /// <summary>A tool of a tooltip control (TOOLINFO).</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class ToolInfo
        {
            /// <summary>
            /// The control reads this size to know which layout it was given.
            /// </summary>
            public int Size = Marshal.SizeOf(typeof(ToolInfo));
            public int Flags;
            public IntPtr Hwnd;
            public IntPtr Id;
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
            public IntPtr Instance;
            public IntPtr Text;
            public IntPtr Param;
        }

        /// <summary>The header of a notification (NMHDR).</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NmHdr
        {
            public IntPtr HwndFrom;
            public IntPtr IdFrom;
            public int Code;
        }

        /// <summary>A tooltip's request for its text (NMTTDISPINFO).</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct NmHeader
        {
            public NmHdr Header;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string Text;
            /// <summary>
            /// Inline buffer of 80 characters, as NMTTDISPINFO lays it out.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string Buffer;
            public IntPtr Instance;
            public int Flags;
            public IntPtr Param;
        }

        /// <summary>A tooltip notification: its header alone.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NmToolTipInfo
        {
            /// <summary>
            /// Only the header is declared; reading further fields needs a longer structure.
            /// </summary>
            public NmHdr Header;
        }
    }
}

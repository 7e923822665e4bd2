using System.Windows.Forms;

namespace ListViewOverlays
{
    internal partial class OverlayForm
    {
        internal static void O2pS5WtbV6jPfqvJxZBD(object control, object handler) => ((Control)control).VisibleChanged += (System.EventHandler)handler;

        internal static void UKRf8dtb1vLCcx7QTva7(object control, object handler) => ((Control)control).VisibleChanged -= (System.EventHandler)handler;

        internal static void X5YmI3tbydnmlDjtuOS2(object tabControl, object handler) => ((TabControl)tabControl).Selected += (TabControlEventHandler)handler;
    }
}

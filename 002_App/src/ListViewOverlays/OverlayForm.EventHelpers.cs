using System.Windows.Forms;

namespace ListViewOverlays
{
    internal partial class OverlayForm
    {
        /// <summary>
        /// A wrong control or handler type throws on the cast.
        /// </summary>
        internal static void AddVisibleChangedHandler(object control, object handler) => ((Control)control).VisibleChanged += (System.EventHandler)handler;

        /// <summary>
        /// Detaches only a delegate equal to one added.
        /// </summary>
        internal static void RemoveVisibleChangedHandler(object control, object handler) => ((Control)control).VisibleChanged -= (System.EventHandler)handler;

        internal static void AddTabSelectedHandler(object tabControl, object handler) => ((TabControl)tabControl).Selected += (TabControlEventHandler)handler;
    }
}

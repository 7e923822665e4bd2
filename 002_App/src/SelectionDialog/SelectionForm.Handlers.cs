namespace SelectionDialog
{
    using System;
    using System.Windows.Forms;

    public partial class SelectionForm
    {
        /// <summary>
        /// Throws InvalidCastException when a is not a Control or b is not an EventHandler.
        /// </summary>
        internal static void AddClickHandler(object a, object b) => ((Control)a).Click += (EventHandler)b;

        /// <summary>
        /// Throws InvalidCastException when a is not a Form or b is not an EventHandler.
        /// </summary>
        internal static void AddLoadHandler(object a, object b) => ((Form)a).Load += (EventHandler)b;
    }
}

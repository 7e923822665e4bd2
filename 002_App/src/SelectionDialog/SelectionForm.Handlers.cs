namespace SelectionDialog
{
    using System;
    using System.Windows.Forms;

    public partial class SelectionForm
    {
        internal static void fwYIPXZVOU4Bu8jOGQZH(object a, object b) => ((Control)a).Click += (EventHandler)b;

        internal static void Du7GEnZVhXum8Yjsof4Y(object a, object b) => ((Form)a).Load += (EventHandler)b;
    }
}

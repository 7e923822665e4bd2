using System;
using System.Windows.Forms;

namespace Resources2
{
    public partial class PopupForm
    {
        internal static void AddClickHandler(object a, EventHandler b) => ((Control)a).Click += b;
    }
}

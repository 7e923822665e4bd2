/*
 * Carries a single GridSelection2 for an event, held in an object field and cast back on read;
 * only the constructor writes the field, so the cast returns the value that was passed in.
 */
using System;

namespace Events.Item
{
    public partial class ItemEventArgs : System.EventArgs
    {
        private object item;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ItemEventArgs(App.Grid4.GridSelection2 item) {
            InitializeBase(this);
            this.item = item;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public App.Grid4.GridSelection2 Item() {
            return (App.Grid4.GridSelection2)item;
        }
        internal static void InitializeBase(object a) { }
    }
}

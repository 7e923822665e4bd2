/*
 * Extends column event args with a cancel flag, which reads false until set, and an integer index
 * exposed only through a getter.
 */
using System;
using Events.Column;

namespace Events.CancelableColumn
{
    public partial class CancelableColumnEventArgs : Events.Column.ColumnEventArgs
    {
        private bool cancel;
        private int index;
        public bool Cancel { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return cancel; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { cancel = value; } }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public int Index() {
            // The index field is private and has no setter, so only code inside this class can
            // change it.
            return index;
        }
    }
}

/*
 * Carries a column number for an event; the constructor stores it, and the Column property also
 * has a public setter, so any code holding the object can change the number later.
 */
using System;

namespace Events.Column
{
    public partial class ColumnEventArgs : System.EventArgs
    {
        private int column;
        public int Column { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return column; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { column = value; } }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ColumnEventArgs(int column) {
            InitializeBase(this);
            this.column = column;
        }
        internal static void InitializeBase(object a) { }
    }
}

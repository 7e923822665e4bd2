/*
 * Carries a grid cursor for a column selection, stored in an object field and cast back to
 * GridCursor on read; the constructor is the only writer and accepts only a GridCursor, so the
 * cast matches what was stored.
 */
using System;
using Grid.Selection;

namespace Events.ColumnSelection
{
    public partial class ColumnSelectedEventArgs : System.EventArgs
    {
        private object column;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ColumnSelectedEventArgs(Grid.Selection.GridCursor column) {
            InitializeBase(this);
            this.column = column;
        }
        public Grid.Selection.GridCursor Column
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get
            {
                return (Grid.Selection.GridCursor)column;
            }
        }
        internal static void InitializeBase(object a) { }
    }
}

/*
 * Carries a start and end integer pair for an event; both are set once in the constructor and are
 * read-only from outside, exposed only through getters.
 */
using System;

namespace Events.Interval
{
    public partial class IntervalEventArgs : System.EventArgs
    {
        private int start;
        private int end;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IntervalEventArgs(int start, int end) {
            InitializeBase(this);
            // Both values are stored as given with no ordering check, so a handler may see a start
            // greater than the end.
            this.start = start;
            this.end = end;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public int Start() {
            return start;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public int End() {
            return end;
        }
        internal static void InitializeBase(object a) { }
    }
}

/*
 * Carries a start and end integer pair set once in the constructor, and derives a length from them
 * on each call.
 */
using System;

namespace Events.Range
{
    public partial class RangeEventArgs : System.EventArgs
    {
        private int start;
        private int end;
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
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public int Length() {
            // Length is end minus start, so start 3 and end 10 give 7 and a reversed pair such as
            // 10 and 3 gives -7; the checked context throws OverflowException when the difference
            // leaves the int range, as with end int.MaxValue and start -1.
            return checked(end - start);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RangeEventArgs(int start, int end) {
            InitializeBase(this);
            this.start = start;
            this.end = end;
        }
        internal static void InitializeBase(object a) { }
    }
}

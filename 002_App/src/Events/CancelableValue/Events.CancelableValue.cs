/*
 * Extends integer-value event args with a cancel flag and a depth counter; the flag reads false
 * until set, and the depth is read-only from outside because its field is private with no setter.
 */
using Events.Value;

namespace Events.CancelableValue
{
    public partial class CancelableValueEventArgs : Events.Value.ValueEventArgs
    {
        private bool cancel;
        private int depth;
        public bool Cancel { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get { return cancel; } [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set { cancel = value; } }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public int Depth() {
            return depth;
        }
    }
}

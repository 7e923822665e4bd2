/*
 * Carries one integer value for an event; the constructor sets it, and SetValue lets any code
 * holding the object overwrite it, so later readers of Value see the most recent write.
 */
using System;

namespace Events.Value
{
    public partial class ValueEventArgs : System.EventArgs
    {
        private int value;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public int Value() {
            return value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public void SetValue(int value) {
            // No range check is made, so any int, including zero and negatives, is accepted.
            this.value = value;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ValueEventArgs(int value) {
            InitializeBase(this);
            this.value = value;
        }
        internal static void InitializeBase(object a) { }
    }
}

using System;

namespace ValueEvents2 {
    /// <summary>
    /// An event containing the values of a node.
    /// </summary>
    public class ValueEventArgs : System.EventArgs {
        #region Fields (2) 

        /// <summary>
        /// Contains the value received when this event was fired.
        /// </summary>
        private object value;
        /// <summary>
        /// Contains the value associated with the node.
        /// </summary>
        private object nodeValue;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Creates a new <see cref="ValueEventArgs"/> object.
        /// </summary>
        /// <param name="nodeValue">The value associated with the node.</param>
        /// <param name="value">The value received when this event was fired.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ValueEventArgs(object nodeValue, object value) {
            // The argument order is nodeValue first, then value, but GetFirst returns value and
            // GetSecond returns nodeValue. Swapping the arguments at a call site swaps what the
            // handlers see.
            this.value = value;
            this.nodeValue = nodeValue;
        }

        #endregion Constructors 

        #region Properties (2) 

        /// <summary>
        /// Contains the value received when this event was fired.
        /// </summary>
        /// <value>The value.</value>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public object GetFirst() => value;
        /// <summary>
        /// Handlers can replace the received value. The code that raised the event sees the change
        /// only if it reads GetFirst after the handlers have run.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public void SetFirst(object a) => value = a;

        /// <summary>
        /// Contains the value associated with the node.
        /// </summary>
        /// <value>The node value.</value>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public object GetSecond() => nodeValue;
        /// <summary>
        /// The node value is also writable, and null is stored as it is.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public void SetSecond(object a) => nodeValue = a;

        #endregion Properties 
    }
}

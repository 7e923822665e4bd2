using TripleRegionEvents;
using Ranges;

namespace TripleRegionEvents {
    /// <summary>
    /// An event carrying three <see cref="RangeSet"/> regions.
    /// </summary>
    public class TripleRangeEventArgs : System.EventArgs {
        #region Fields (3) 

        /// <summary>
        /// The <see cref="RangeSet"/> passed as the middle region.
        /// </summary>
        private object middleRegion;
        /// <summary>
        /// The <see cref="RangeSet"/> passed as the end region.
        /// </summary>
        private object endRegion;
        /// <summary>
        /// The <see cref="RangeSet"/> passed as the start region.
        /// </summary>
        private object startRegion;
        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Creates a new <see cref="TripleRangeEventArgs"/> object.
        /// </summary>
        /// <param name="start">The <see cref="RangeSet"/> returned by <see cref="StartRegion"/>.</param>
        /// <param name="middle">The <see cref="RangeSet"/> returned by <see cref="MiddleRegion"/>.</param>
        /// <param name="end">The <see cref="RangeSet"/> returned by <see cref="EndRegion"/>.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TripleRangeEventArgs(RangeSet start, RangeSet middle, RangeSet end) {
            // The arguments are stored under the same names, start to start, middle to middle and
            // end to end. No check is made on how the three regions relate to each other, and any
            // of them may be null.
            startRegion = start;
            middleRegion = middle;
            endRegion = end;
        }

        #endregion Constructors 

        #region Properties (3) 

        /// <summary>
        /// The <see cref="RangeSet"/> passed as the start region.
        /// </summary>
        /// <value>The start region.</value>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public RangeSet StartRegion() {
            // Each region accessor casts its object field back to RangeSet. Because the
            // constructor only accepts RangeSet values, the cast can only yield a RangeSet or
            // null.
            return (RangeSet)startRegion;
        }

        /// <summary>
        /// The <see cref="RangeSet"/> passed as the end region.
        /// </summary>
        /// <value>The end region.</value>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public RangeSet EndRegion() {
            return (RangeSet)endRegion;
        }

        /// <summary>
        /// The <see cref="RangeSet"/> passed as the middle region.
        /// </summary>
        /// <value>The middle region.</value>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public RangeSet MiddleRegion() {
            return (RangeSet)middleRegion;
        }

        #endregion Properties 
    }
}

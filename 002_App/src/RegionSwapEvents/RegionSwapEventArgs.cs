using Ranges;
using RangeModel;

namespace RegionSwapEvents {
    /// <summary>
    /// An event carrying two <see cref="RangeSet"/> regions.
    /// </summary>
    public class RegionSwapEventArgs : System.EventArgs {
        #region Fields (2) 

        /// <summary>
        /// The first <see cref="RangeSet"/> region.
        /// </summary>
        private object firstRegion;
        /// <summary>
        /// The second <see cref="RangeSet"/> region.
        /// </summary>
        private object secondRegion;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Creates a new <see cref="RegionSwapEventArgs"/> object from two text ranges.
        /// An empty range leaves its region unset.
        /// </summary>
        /// <param name="first">The <see cref="TextRange"/> for the first region.</param>
        /// <param name="second">The <see cref="TextRange"/> for the second region.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RegionSwapEventArgs(TextRange first, TextRange second) {
            // A RangeSet is built only for a non-empty range. An empty first range leaves the
            // field null, so FirstRegion returns null.
            if (!first.IsEmpty()) {
                // This wraps the text range in a new RangeSet, which turns a single contiguous
                // range into the region type that handlers read.
                firstRegion = new RangeSet(first);
            }
            // The two sides are tested on their own. If both ranges are empty, both regions stay
            // null.
            if (!second.IsEmpty()) {
                // An empty second range works the same way, so handlers must check each region for
                // null before using it.
                secondRegion = new RangeSet(second);
            }
        }

        /// <summary>
        /// Creates a new <see cref="RegionSwapEventArgs"/> object.
        /// </summary>
        /// <param name="first">The first <see cref="RangeSet"/> region.</param>
        /// <param name="second">The second <see cref="RangeSet"/> region.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RegionSwapEventArgs(RangeSet first, RangeSet second) {
            // This overload does not check for empty ranges. It stores the given RangeSet values
            // as they are, nulls included.
            firstRegion = first;
            secondRegion = second;
        }

        #endregion Constructors 

        #region Properties (2) 

        /// <summary>
        /// The first <see cref="RangeSet"/> region.
        /// </summary>
        /// <value>The first region.</value>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public RangeSet FirstRegion() {
            // This returns null when the first region was left unset because its text range was
            // empty.
            return (RangeSet)firstRegion;
        }

        /// <summary>
        /// The second <see cref="RangeSet"/> region.
        /// </summary>
        /// <value>The second region.</value>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public RangeSet SecondRegion() {
            // This returns null when the second region was left unset because its text range was
            // empty or null was passed.
            return (RangeSet)secondRegion;
        }

        #endregion Properties 
    }
}

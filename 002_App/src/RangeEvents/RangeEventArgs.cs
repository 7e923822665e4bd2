using RangeEvents;
using Ranges;

namespace RangeEvents {
    /// <summary>
    /// An event affecting a <see cref="RangeSet"/>.
    /// </summary>
    public class RangeEventArgs : System.EventArgs {
        #region Fields (1) 

        /// <summary>
        /// The region is stored as object and cast back on every read. Whatever reaches this field
        /// must be a RangeSet or null, or the getter throws InvalidCastException.
        /// </summary>
        private object rangeRegion;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Creates a new <see cref="RangeEventArgs"/> object.
        /// </summary>
        /// <param name="region">The <see cref="RangeSet"/> that's affected by this event.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RangeEventArgs(RangeSet region) {
            // Null is not rejected. A null region comes back from RangeRegion as null.
            rangeRegion = region;
        }

        #endregion Constructors 

        #region Properties (1) 

        /// <summary>
        /// The <see cref="RangeSet"/> that's affected by this event.
        /// </summary>
        /// <value>The range region.</value>
        public RangeSet RangeRegion {
            // Casting null to RangeSet gives null, so an event built with a null region returns
            // null here instead of throwing.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return (RangeSet)rangeRegion; }
        }

        #endregion Properties 
    }
}

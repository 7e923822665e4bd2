using CancelEvents;
using Ranges;

namespace CancelEvents {
    /// <summary>
    /// A range event that can be cancelled.
    /// </summary>
    public class CancelRangeEventArgs : RangeEvents.RangeEventArgs {
        #region Fields (1) 

        /// <summary>
        /// Defaults to false, so the range change goes ahead unless a handler sets Cancel.
        /// </summary>
        private bool cancel;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Creates a new <see cref="CancelRangeEventArgs"/> object.
        /// </summary>
        /// <param name="region">The <see cref="RangeSet"/> that's affected by this event.</param>
        public CancelRangeEventArgs(RangeSet region)
            : base(region) {
        }

        #endregion Constructors 

        #region Properties (1) 

        /// <summary>
        /// True to cancel changes, or False to proceed with changes.
        /// </summary>
        /// <value>The cancel.</value>
        public bool Cancel {
            // Handlers share one instance, so a later handler can clear a cancel set by an earlier
            // one. Whatever value is left when the last handler returns is what counts.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return cancel; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { cancel = value; }
        }

        #endregion Properties 
    }
}

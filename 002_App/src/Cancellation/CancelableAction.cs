using Cancellation;

namespace Cancellation {
    /// <summary>
    /// A range selection event that can be cancelled.
    /// </summary>
    public class CancelableAction : Events.RangeSelection.RangeSelectionEventArgs {
        #region Fields (1) 

        /// <summary>
        /// Starts false because a bool field defaults to false, so the selection goes ahead unless
        /// a handler sets Cancel to true.
        /// </summary>
        private bool cancel;

        #endregion Fields 

        public CancelableAction(RangeModel.TextRange range) : base(range) {
        }

        #region Properties (1) 

        /// <summary>
        /// True to cancel changes, or False to proceed with changes.
        /// </summary>
        /// <value>The cancel.</value>
        public bool Cancel {
            // The flag is only stored here. The code that raises the event has to read it back
            // after the handlers have run.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return cancel; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { cancel = value; }
        }

        #endregion Properties 
    }
}

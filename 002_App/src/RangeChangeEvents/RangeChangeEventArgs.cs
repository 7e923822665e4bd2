using RangeModel;
using Ranges;

namespace RangeChangeEvents {
    /// <summary>
    /// A range change event.
    /// </summary>
    public class RangeChangeEventArgs : System.EventArgs {
        #region Fields (2) 

        /// <summary>
        /// The <see cref="TextRange"/> containing the range of rows the user is trying to edit.
        /// </summary>
        private TextRange range;
        /// <summary>
        /// The <see cref="Interval2"/> affected by this event.
        /// </summary>
        private Interval2 interval;
        #endregion Fields 

		#region Constructors (1)

        /// <summary>
        /// Creates a new <see cref="RangeChangeEventArgs"/> object.
        /// </summary>
        /// <param name="interval">The <see cref="Interval2"/> affected by this event.</param>
        /// <param name="range">The <see cref="TextRange"/> containing the range of rows the user is trying to edit.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RangeChangeEventArgs(Interval2 interval, TextRange range) {
            // Both values are kept exactly as passed, with no validation. This class only carries
            // them to the handlers.
            this.interval = interval;
            this.range = range;
        }
		#endregion Constructors 

        #region Properties (2) 

        /// <summary>
        /// The <see cref="TextRange"/> containing the range of rows the user is trying to edit.
        /// </summary>
        /// <value>The range.</value>
        public TextRange Range {
            // There is no setter, so handlers can read the edited rows but cannot replace them.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return range; }
        }

        /// <summary>
        /// The <see cref="Interval2"/> affected by this event.
        /// </summary>
        /// <value>The interval.</value>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public Interval2 Interval() {
            return interval;
        }

        #endregion Properties 
    }
}

using SelectionEvents;
using CellAddressing;

namespace SelectionEvents {
    /// <summary>
    /// A cancellable event raised when the selected <see cref="GridPosition"/> is about to change.
    /// </summary>
    public class SelectionChangingEventArgs : System.ComponentModel.CancelEventArgs {
        #region Fields (2) 

        /// <summary>
        /// The <see cref="GridPosition"/> that will be moved if not cancelled.
        /// </summary>
        private GridPosition oldPosition;
        /// <summary>
        /// The <see cref="GridPosition"/> to move to if not cancelled.
        /// </summary>
        private GridPosition newPosition;
        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Creates a new <see cref="SelectionChangingEventArgs"/> object.
        /// </summary>
        /// <param name="oldPosition">The <see cref="GridPosition"/> that will be moved if not cancelled.</param>
        /// <param name="newPosition">The <see cref="GridPosition"/> to move to if not cancelled.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SelectionChangingEventArgs(GridPosition oldPosition, GridPosition newPosition) {
            // The cancel flag comes from CancelEventArgs and starts false, so the selection moves
            // unless a handler sets Cancel.
            this.oldPosition = oldPosition;
            this.newPosition = newPosition;
        }

        #endregion Constructors 

        #region Properties (2) 
        /// <summary>
        /// The <see cref="GridPosition"/> that will be moved if not cancelled.
        /// </summary>
        /// <value>The old position.</value>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public GridPosition OldSelection() {
            // Because GridPosition values are stored as given, the old and new positions may be
            // equal.
            return oldPosition;
        }

        /// <summary>
        /// The <see cref="GridPosition"/> to move to if not cancelled.
        /// </summary>
        /// <value>The new position.</value>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public GridPosition NewSelection() {
            return newPosition;
        }

        #endregion Properties 
    }
}

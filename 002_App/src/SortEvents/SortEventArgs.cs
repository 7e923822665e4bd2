using System;
using System.Collections;

using RangeModel;
using Ranges;

namespace SortEvents {
    /// <summary>
    /// A sort event.
    /// </summary>
    public class SortEventArgs : System.EventArgs {
        #region Fields (4) 

        /// <summary>
        /// The <see cref="TextRange"/> to sort.
        /// </summary>
        private TextRange range;
        /// <summary>
        /// The column to sort on.
        /// </summary>
        private int sortIndex;
        /// <summary>
        /// The sort direction.
        /// </summary>
        private bool descending;
        /// <summary>
        /// The method used to compare values when sorting.
        /// </summary>
        private object comparer;
        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Creates a new <see cref="SortEventArgs"/> object.
        /// </summary>
        /// <param name="range">The <see cref="TextRange"/> to sort.</param>
        /// <param name="column">The column to sort on.</param>
        /// <param name="descending">The sort direction.</param>
        /// <param name="comparer">The method used to compare values when sorting.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SortEventArgs(TextRange range, int column, bool descending, IComparer comparer) {
            // The comparer is kept as passed, and null is allowed. Whoever does the sort decides
            // what a null comparer means.
            this.range = range;
            // The column index is stored without a range check against the range, so a negative or
            // out-of-range index passes through unchanged.
            sortIndex = column;
            // When descending is true the requested order is reversed. When it is false the order
            // is ascending.
            this.descending = descending;
            this.comparer = comparer;
        }

        #endregion Constructors 

        #region Properties (4) 

        /// <summary>
        /// The <see cref="TextRange"/> to sort.
        /// </summary>
        /// <value>The range.</value>
        public TextRange Range {
            // Every sort setting here is read-only, so handlers cannot change what will be sorted.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return range; }
        }

        /// <summary>
        /// The column to sort on.
        /// </summary>
        /// <value>The column.</value>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public int SortIndex() {
            return sortIndex;
        }

        /// <summary>
        /// The sort direction.
        /// </summary>
        /// <value>The sort direction flag.</value>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public bool Descending() {
            return descending;
        }

        /// <summary>
        /// The method used to compare values when sorting.
        /// </summary>
        /// <value>The comparer.</value>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public IComparer Comparer() {
            // The constructor takes an IComparer, so this cast only ever sees an IComparer or
            // null.
            return (IComparer)comparer;
        }

        #endregion Properties 
    }
}

/*
 * Carries a text range for a range selection event; the range is set once by the constructor and
 * exposed through a getter-only property, so code outside the class cannot replace it.
 */
using System;

namespace Events.RangeSelection
{
    public partial class RangeSelectionEventArgs : System.EventArgs
    {
        private RangeModel.TextRange range;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RangeSelectionEventArgs(RangeModel.TextRange range) {
            InitializeBase(this);
            this.range = range;
        }
        public RangeModel.TextRange Range
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get
            {
                return range;
            }
        }
        internal static void InitializeBase(object a) { }
    }
}

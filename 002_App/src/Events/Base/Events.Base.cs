/*
 * Carries a cell reference as the source of an event; the reference is set once in the constructor
 * and has no setter, so it stays fixed for the life of the args object.
 */
using System;

namespace Events.Base
{
    public partial class SourceEventArgs : System.EventArgs
    {
        private CellEvents.CellReference source;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SourceEventArgs(CellEvents.CellReference source) {
            InitializeBase(this);
            this.source = source;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public CellEvents.CellReference Source() {
            return source;
        }
        internal static void InitializeBase(object a) { }
    }
}

/*
 * Carries the grid, cell scope and text range involved in a selection event. Grid and cell are
 * held in object fields and cast back on read; the constructor and SetCell accept only the
 * matching types, so each cast returns what was stored. Cell and range have setters, so code
 * handling the event can replace them after construction, while the grid stays fixed.
 */
using System;

namespace Events.GridSelection
{
    public partial class GridSelectionEventArgs : System.EventArgs
    {
        /// <summary>
        /// Held as object; the Grid getter casts it back to GridBase2.
        /// </summary>
        private object grid;
        private object cell;
        private RangeModel.TextRange range;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GridSelectionEventArgs(GridControls.GridBase2 grid, GraphicsScopes.GraphicsScope cell, RangeModel.TextRange range) {
            InitializeBase(this);
            this.grid = grid;
            this.cell = cell;
            this.range = range;
        }
        public GridControls.GridBase2 Grid
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get
            {
                return (GridControls.GridBase2)grid;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public GraphicsScopes.GraphicsScope Cell() {
            return (GraphicsScopes.GraphicsScope)cell;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public void SetCell(GraphicsScopes.GraphicsScope cell) {
            // Replaces the cell given to the constructor; Cell() returns this new value from then
            // on.
            this.cell = cell;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public RangeModel.TextRange Range() {
            return range;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public void SetRange(RangeModel.TextRange range) {
            this.range = range;
        }
        internal static void InitializeBase(object a) { }
    }
}

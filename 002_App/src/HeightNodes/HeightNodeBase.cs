/*
 * Keeps a single height for every row, starting from the grid's ScrollStep, and runs the deferred
 * layout again only when that height really changes.
 */
namespace HeightNodes
{
    public abstract class HeightNodeBase : ColumnCollections.GridRowModel
    {
        private int height;

        protected HeightNodeBase(GridControls.GridBase2 grid) : base(grid)
        {
            height = grid.ScrollStep;
        }

        public int HeightValue()
        {
            return height;
        }

        public void SetHeightValue(int value)
        {
            // Returning on an equal value avoids a needless PerformDeferredLayout call.
            if (height == value)
            {
                return;
            }
            height = value;
            PerformDeferredLayout();
        }

        /// <summary>
        /// The row index is ignored, so every row reports the same height.
        /// </summary>
        public override int GetHeight(int row)
        {
            return HeightValue();
        }

        public override void SetHeight(int row, int value)
        {
            SetHeightValue(value);
        }
    }
}

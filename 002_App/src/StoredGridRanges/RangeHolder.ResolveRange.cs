namespace StoredGridRanges {
    public partial class RangeHolder {
        /// <summary>
        /// Goes through the virtual GetCurrentRange, so overrides in subclasses apply.
        /// </summary>
        public RangeModel.TextRange ResolveRange(GridControls.GridBase2 grid) => GetCurrentRange(grid);
    }
}

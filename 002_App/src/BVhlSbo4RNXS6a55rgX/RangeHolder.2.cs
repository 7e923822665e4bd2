namespace BVhlSbo4RNXS6a55rgX {
    public partial class RangeHolder {
        public RangeModel.TextRange ResolveRange(GridControls.GridBase2 grid) => GetCurrentRange(grid);
    }
}

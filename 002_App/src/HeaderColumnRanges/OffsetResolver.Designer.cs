namespace HeaderColumnRanges {
    public partial class OffsetResolver : global::Services.Scripting.GridRangeBase {
        public OffsetResolver() {
            InitializeBase();
            InitializeInstance(this);
        }
        public RangeModel.TextRange ResolveRange(GridControls.GridBase2 grid) {
            return grid.Columns.Count < grid.TopRow ? RangeModel.TextRange.Empty : new RangeModel.TextRange(0, 0, checked(grid.Rows.Count - 1), grid.TopRow);
        }
        internal static void InitializeBase() {
            Diagnostics2.Bootstrapper.Initialize();
        }
        internal static void InitializeInstance(object a) { }
    }
}

namespace HeaderRowRanges {
    public partial class BoundedResolver : global::Services.Scripting.GridRangeBase {
        public BoundedResolver() {
            InitializeBase();
            InitializeInstance(this);
        }
        public RangeModel.TextRange ResolveRange(GridControls.GridBase2 grid) {
            return grid.Rows.Count < grid.LeftColumn ? RangeModel.TextRange.Empty : new RangeModel.TextRange(0, 0, grid.LeftColumn, checked(grid.Columns.Count - 1));
        }
        internal static void InitializeBase() {
            Diagnostics2.Bootstrapper.Initialize();
        }
        internal static void InitializeInstance(object a) { }
    }
}

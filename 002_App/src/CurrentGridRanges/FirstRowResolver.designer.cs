namespace CurrentGridRanges {
    public partial class FirstRowResolver : global::Services.Scripting.GridRangeBase {
        public FirstRowResolver() {
            InitializeBase();
            InitializeInstance(this);
        }
        public RangeModel.TextRange ResolveRange(GridControls.GridBase2 grid) {
            return grid.CurrentRange;
        }
        internal static void InitializeBase() {
            Diagnostics2.Bootstrapper.Initialize();
        }
        internal static void InitializeInstance(object a) { }
    }
}

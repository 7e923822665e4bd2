namespace StoredGridRanges {
    public partial class RangeHolder : global::Services.Scripting.GridRangeBase {
        private RangeModel.TextRange range;
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RangeHolder(RangeModel.TextRange range) {
            InitializeBase();
            InitializeInstance(this);
            this.range = range;
        }
        public RangeModel.TextRange Range {
            get {
                return range;
            }
            set {
                range = value;
            }
        }
        public virtual RangeModel.TextRange GetCurrentRange(GridControls.GridBase2 grid) {
            return range;
        }
        internal static void InitializeBase() {
            Diagnostics2.Bootstrapper.Initialize();
        }
        internal static void InitializeInstance(object a) { }
    }
}

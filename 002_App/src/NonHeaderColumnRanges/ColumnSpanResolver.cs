/*
 * Builds a text range for a grid from its current column, row and top-row values. Each resolver
 * constructor runs the shared diagnostics bootstrap first.
 */
namespace NonHeaderColumnRanges {
    public partial class ColumnSpanResolver : global::Services.Scripting.GridRangeBase {
        public ColumnSpanResolver() {
            InitializeBase();
            InitializeInstance(this);
        }
        public RangeModel.TextRange ResolveRange(GridControls.GridBase2 grid) {
            // The result is empty when the column count is below TopRow. For example, with 5 rows,
            // 4 columns and TopRow 2, it gives (0, 2, 4, 3), and a count of 0 gives -1.
            return checked(grid.Columns.Count < grid.TopRow ? RangeModel.TextRange.Empty : new RangeModel.TextRange(0, grid.TopRow, grid.Rows.Count - 1, grid.Columns.Count - 1));
        }
        internal static void InitializeBase() {
            Diagnostics2.Bootstrapper.Initialize();
        }
        internal static void InitializeInstance(object a) { }
    }
}

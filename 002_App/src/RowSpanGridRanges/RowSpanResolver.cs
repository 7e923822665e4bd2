/*
 * Builds a text range for a grid from its row, column and left-column values. Construction runs
 * the same diagnostics bootstrap.
 */
namespace RowSpanGridRanges {
    public partial class RowSpanResolver : global::Services.Scripting.GridRangeBase {
        public RowSpanResolver() {
            InitializeBase();
            InitializeInstance(this);
        }
        public RangeModel.TextRange ResolveRange(GridControls.GridBase2 grid) {
            // The result is empty when the row count is below LeftColumn. For example, with 5
            // rows, 4 columns and LeftColumn 1, it gives (1, 0, 4, 3), and the subtractions are
            // checked.
            return grid.Rows.Count < grid.LeftColumn ? RangeModel.TextRange.Empty : new RangeModel.TextRange(grid.LeftColumn, 0, checked(grid.Rows.Count - 1), checked(grid.Columns.Count - 1));
        }
        internal static void InitializeBase() {
            Diagnostics2.Bootstrapper.Initialize();
        }
        internal static void InitializeInstance(object a) { }
    }
}

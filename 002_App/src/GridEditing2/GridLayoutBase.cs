/*
 * Grid editing over a RangeSet: sizing rows and columns, merging and splitting cells, scrolling,
 * selecting, moving and freezing rows or columns, and TextRange updates.
 */
namespace GridEditing2
{
    using RangeModel;
    using Ranges;

    public interface GridLayoutBase
    {
        RangeSet Grid();

        void SetRowHeight(int row, int height);

        void SetColumnWidth(int column, int width);

        void MergeCells(int row, int column);

        void SplitCell(int row, int column);

        void ScrollTo(int row, int column);

        /// <summary>
        /// This method takes a start and an end, whereas FreezeRows and FreezeColumns take a start
        /// and a count.
        /// </summary>
        void SelectRange(int start, int end);

        void MoveRow(int from, int to);

        void MoveColumn(int from, int to);

        void FreezeRows(int start, int count);

        void FreezeColumns(int start, int count);

        void AppendRow(TextRange range);

        void Update(TextRange range);
    }
}

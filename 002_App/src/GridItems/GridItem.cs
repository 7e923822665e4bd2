using CellAddressing;
using GridSheets;
using RangeModel;

namespace GridItems
{
    /// <summary>
    /// A cell placed in a sheet: the sheet, row and column it sits in, the block it covers and
    /// its value.
    /// </summary>
    public interface GridItem : global::Controls.Views.GridCell
    {
        void Attach(GridSheet grid, GridPosition position);

        void Detach();

        GridSheet Grid { get; }

        GridSheet.GridColumn Column { get; }

        GridSheet.GridRowSet Row { get; }

        TextRange Range { get; }

        int RowSpan { get; set; }

        int ColumnSpan { get; set; }

        object Value { get; set; }

        string DisplayText { get; }
    }
}

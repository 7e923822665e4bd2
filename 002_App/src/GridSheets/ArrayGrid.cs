using System;
using System.ComponentModel;
using Bindings2;
using CellEvents;
using ColumnCollections;
using ColumnVisibility;
using GridControls;
using Reflection.Accessors;

namespace GridSheets
{
    /// <summary>
    /// A grid over a two-dimensional array: below the frozen rows and right of the frozen columns
    /// each cell shows and edits one element, the frozen rows number the columns and the frozen
    /// columns number the rows. All value cells share one cell object (its view and editor).
    /// </summary>
    [ToolboxItem(true)]
    public class ArrayGrid : GridBase2
    {
        private Array data;
        private bool enableSort;
        private readonly ModelViewBinding valueCell;
        private readonly ModelViewBinding rowHeaderCell;
        private readonly ModelViewBinding columnHeaderCell;
        private readonly ModelViewBinding cornerCell;

        public ArrayGrid()
        {
            valueCell = NewCell(new ElementAccessor(this));
            rowHeaderCell = NewCell(new IndexAccessor(this, false));
            columnHeaderCell = NewCell(new IndexAccessor(this, true));
            cornerCell = NewCell(null);
        }

        /// <summary>
        /// The array shown: two dimensions, rows by columns; null shows no data.
        /// </summary>
        [Browsable(false), DefaultValue(null)]
        public Array Data
        {
            get { return data; }
            set
            {
                if (value != null && value.Rank != 2)
                {
                    throw new ArgumentException(Localization3.StringTable.GetFormatName(213458), nameof(value));
                }
                data = value;
                ResetLayout();
                UpdateLayout();
            }
        }

        /// <summary>
        /// Keeps one column per array column plus the frozen ones before laying the grid out.
        /// </summary>
        public override void ResetLayout()
        {
            if (Columns != null)
            {
                ((GridHosts.GridHost)Columns).Resize(TopRow + (data == null ? 0 : data.GetLength(1)));
            }
            base.ResetLayout();
            Invalidate();
        }

        /// <summary>
        /// The cell every element is shown with: set its editor to edit the elements.
        /// </summary>
        [Browsable(false)]
        public ModelViewBinding ValueCell => valueCell;

        [Browsable(false)]
        public ModelViewBinding RowHeaderCell => rowHeaderCell;

        [Browsable(false)]
        public ModelViewBinding ColumnHeaderCell => columnHeaderCell;

        [DefaultValue(false)]
        public override bool EnableSort
        {
            get { return enableSort; }
            set { enableSort = value; }
        }

        protected override GridRowModel CreateRowsObject() => new GridCells.GridCell(this);

        protected override ColumnLayoutBase CreateColumnsObject() => new GridHosts.GridHost(this);

        public override global::Controls.Views.GridCell GetCell(int row, int column)
        {
            if (row < 0 || column < 0 || row >= Rows.Count || column >= Columns.Count)
            {
                return null;
            }
            bool headerRow = row < LeftColumn;
            bool headerColumn = column < TopRow;
            if (headerRow && headerColumn)
            {
                return cornerCell;
            }
            if (headerRow)
            {
                return columnHeaderCell;
            }
            if (headerColumn)
            {
                return rowHeaderCell;
            }
            return valueCell;
        }

        private static ModelViewBinding NewCell(PropertyAccessor accessor)
        {
            ModelViewBinding cell = new ModelViewBinding();
            if (accessor != null)
            {
                cell.Model.AddPage(accessor);
            }
            return cell;
        }

        /// <summary>
        /// Reads and writes the array element under a value cell.
        /// </summary>
        private sealed class ElementAccessor : PropertyAccessor
        {
            private readonly ArrayGrid grid;

            public ElementAccessor(ArrayGrid grid)
            {
                this.grid = grid;
            }

            public object GetValue(CellReference cell)
            {
                return grid.data == null ? null : grid.data.GetValue(cell.Position.GetRow() - grid.LeftColumn, cell.Position.Column - grid.TopRow);
            }

            public void SetValue(CellReference cell, object value)
            {
                grid.data.SetValue(value, cell.Position.GetRow() - grid.LeftColumn, cell.Position.Column - grid.TopRow);
                grid.GetSelectionModel().OnValueChanged(cell, EventArgs.Empty);
                grid.InvalidateCell(cell.Position);
            }
        }

        /// <summary>
        /// The element index a header cell names: the column for the frozen rows, the row for the
        /// frozen columns.
        /// </summary>
        private sealed class IndexAccessor : PropertyAccessor
        {
            private readonly ArrayGrid grid;
            private readonly bool columns;

            public IndexAccessor(ArrayGrid grid, bool columns)
            {
                this.grid = grid;
                this.columns = columns;
            }

            public object GetValue(CellReference cell)
            {
                return columns ? cell.Position.Column - grid.TopRow : cell.Position.GetRow() - grid.LeftColumn;
            }

            public void SetValue(CellReference cell, object value)
            {
                throw new NotSupportedException();
            }
        }
    }
}

using System;
using System.ComponentModel;
using Bindings2;
using CellEvents;
using ColumnCollections;
using ColumnVisibility;
using DataGridBinding;
using Grid.Typed;
using GridControls;
using Reflection.Accessors;
using RowSizing;

namespace GridViews
{
    /// <summary>
    /// A grid over a list of items (a DataViews.GridView): below the frozen rows (one header row
    /// to start with) each row shows one item, each column (a GridPropertyDescriptor in Columns)
    /// one property. With AllowNew one more row at the end adds an item when it is edited. A cell
    /// edit first makes its row's item the one being edited (BeginEditRow); the grid refuses the
    /// edit when that fails.
    /// </summary>
    [ToolboxItem(true)]
    public class GridView : GridBase2
    {
        private DataViews.GridView dataSource;
        private bool enableSort;
        private readonly ModelViewBinding headerCell;

        public GridView()
        {
            headerCell = new ModelViewBinding();
            headerCell.Model.AddPage(new CaptionAccessor(this));
            LeftColumn = 1;
            GetSelectionModel().AddItem(new Grid.Validation.CellValidator());
        }

        /// <summary>
        /// The items shown, or null for none.
        /// </summary>
        [Browsable(false), DefaultValue(null)]
        public DataViews.GridView DataSource
        {
            get { return dataSource; }
            set
            {
                if (dataSource == value)
                {
                    return;
                }
                if (dataSource != null)
                {
                    dataSource.ListChanged -= OnDataSourceChanged;
                }
                dataSource = value;
                if (dataSource != null)
                {
                    dataSource.ListChanged += OnDataSourceChanged;
                }
                Columns.ResetCachedDescriptors();
                Rows.ClearCache();
                RefreshLayout();
            }
        }

        [Browsable(false)]
        public DataViews.GridView DataView => dataSource;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new RowHeightCache Rows => (RowHeightCache)base.Rows;

        /// <summary>
        /// The rows, under the name the columns read the items with (GetRow).
        /// </summary>
        [Browsable(false)]
        public RowHeightCache Items => Rows;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new TypedGrid Columns => (TypedGrid)base.Columns;

        [DefaultValue(false)]
        public override bool EnableSort
        {
            get { return enableSort; }
            set { enableSort = value; }
        }

        protected override GridRowModel CreateRowsObject() => new RowHeightCache(this);

        protected override ColumnLayoutBase CreateColumnsObject() => new TypedGrid(this);

        /// <summary>
        /// Makes the item of the grid row the one being edited (the new-row entry adds an item);
        /// false when there is no data source, the row has no item or the earlier edit cannot end.
        /// </summary>
        public bool BeginEditRow(int row)
        {
            if (dataSource == null)
            {
                return false;
            }
            int index = Rows.RelativeIndex(row);
            if (index < 0)
            {
                return false;
            }
            return dataSource.BeginEdit(index);
        }

        /// <summary>
        /// Ends the edit of the item being edited (with cancel its changes are undone).
        /// </summary>
        public bool EndEditRow(bool cancel)
        {
            return dataSource == null || dataSource.EndEdit(cancel);
        }

        public override global::Controls.Views.GridCell GetCell(int row, int column)
        {
            if (row < 0 || column < 0 || row >= Rows.Count || column >= Columns.Count)
            {
                return null;
            }
            GridPropertyDescriptor descriptor = Columns[column];
            if (row < LeftColumn)
            {
                return descriptor.DefaultCell ?? headerCell;
            }
            return descriptor.GetCell(row);
        }

        private void OnDataSourceChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                Invalidate();
                return;
            }
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
            {
                Columns.ResetCachedDescriptors();
            }
            RefreshLayout();
        }

        private void RefreshLayout()
        {
            ResetLayout();
            UpdateLayout();
            Invalidate();
        }

        /// <summary>
        /// A header without a cell of its own shows the property's display name, or the
        /// column's property name when the items have no such property.
        /// </summary>
        private sealed class CaptionAccessor : PropertyAccessor
        {
            private readonly GridView grid;

            public CaptionAccessor(GridView grid)
            {
                this.grid = grid;
            }

            public object GetValue(CellReference cell)
            {
                GridPropertyDescriptor column = grid.Columns[cell.Position.Column];
                PropertyDescriptor property = column.Descriptor;
                return property != null ? property.DisplayName : column.PropertyName;
            }

            public void SetValue(CellReference cell, object value)
            {
                throw new NotSupportedException();
            }
        }
    }
}

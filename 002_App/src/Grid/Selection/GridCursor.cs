using System.ComponentModel;
using Events.ColumnSelection;
using GridColumns;
using GridControls;
using LayoutTypes;

namespace Grid.Selection
{
    /// <summary>
    /// One column of a grid: its width (the grid's PageSize to start with), how it is sized, and
    /// whether it is shown. A change tells the grid's column list, which lays the grid out again.
    /// </summary>
    public class GridCursor
    {
        private readonly GridBase2 grid;
        private int length;
        private AutoSizeMode state = AutoSizeMode.count;
        private bool visible = true;

        public GridCursor(GridBase2 grid)
        {
            this.grid = grid;
            length = grid.PageSize;
        }

        [Browsable(false)]
        public GridBase2 Grid => grid;

        [Browsable(false)]
        public object Tag { get; set; }

        /// <summary>
        /// The column's index in the grid.
        /// </summary>
        public int GetRowCount() => ((ColumnCollection)grid.Columns).IndexOfColumn(this);

        public int GetLength() => length;

        public void SetLength(int value)
        {
            if (value < 0)
            {
                value = 0;
            }
            if (length == value)
            {
                return;
            }
            length = value;
            Notify();
        }

        public AutoSizeMode GetState() => state;

        public void SetState(AutoSizeMode value) => state = value;

        public bool GetDirty() => visible;

        public void SetDirty(bool value)
        {
            if (visible == value)
            {
                return;
            }
            visible = value;
            Notify();
        }

        private void Notify()
        {
            ColumnCollection columns = grid.Columns as ColumnCollection;
            if (columns != null && columns.IndexOfColumn(this) >= 0)
            {
                columns.NotifyLayoutChanged(new ColumnSelectedEventArgs(this));
            }
        }
    }
}

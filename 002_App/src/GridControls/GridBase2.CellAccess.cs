/*
 * Coordinates row sorting, cell lookup and layout state for the grid control. A sort request goes
 * through two subscriber lists and two internal routines in a fixed order. Cells are fetched one
 * at a time or as whole rows and columns through GetCellAt. Two stored offsets, LeftColumn and
 * TopRow, clear the sort state when they change and decide which region a position falls in. Cell
 * painting logs the data row, runs subscribers, then routes the event unless the row already
 * counts as valid. A right-to-left layout flag is added to the window's extended style.
 */
namespace GridControls
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    using ColumnCollections;
    using ColumnVisibility;
    using ExceptionEvents;
    using RangeModel;
    using SortEvents;
    using CellLayout;
    using Localization3;
    using CellAddressing;
    using Controls.Views;
    using DrawingModel;
    using RangeEvents;
    using Ui.Reporting;
    using Ui.ChangeEvents;

    public abstract partial class GridBase2 : ScrollHostControl
    {
        /// <summary>
        /// Builds one SortEventArgs and passes it through four steps in order: SortingRange
        /// subscribers, ForwardSortingRange, SortingRangeRows subscribers, then HandleSortingRange.
        /// </summary>
        public void SortRangeRows(TextRange range, int column, bool ascending, IComparer comparer)
        {
            SortEventArgs e = new SortEventArgs(range, column, ascending, comparer);

            // The handler field is null when nobody has subscribed, so invocation is skipped.
            if (cachedStyle != null)
            {
                InvokeSortingHandler(cachedStyle, this, e);
            }

            ForwardSortingRange(this, e);

            if (cachedHeader != null)
            {
                InvokeSortingHandler(cachedHeader, this, e);
            }

            HandleSortingRange(this, e);
        }

        /// <summary>
        /// Subscribers are kept in cachedStyle; the synchronized accessors lock the instance, so
        /// concurrent adds and removes run one at a time.
        /// </summary>
        [Browsable(true)]
        public event RangeRowsEventHandler SortingRange
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                cachedStyle = (RangeRowsEventHandler)CombineHandlers(cachedStyle, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                cachedStyle = (RangeRowsEventHandler)RemoveHandler(cachedStyle, value);
            }
        }

        /// <summary>
        /// Stored in cachedHeader and run after ForwardSortingRange, so these subscribers come
        /// later than SortingRange subscribers.
        /// </summary>
        [Browsable(true)]
        public event RangeRowsEventHandler SortingRangeRows
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                cachedHeader = (RangeRowsEventHandler)CombineHandlers(cachedHeader, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                cachedHeader = (RangeRowsEventHandler)RemoveHandler(cachedHeader, value);
            }
        }

        /// <summary>
        /// Empty virtual hooks that derived classes may override.
        /// </summary>
        protected virtual void OnSortingRangeRows(SortEventArgs e)
        {
        }

        protected virtual void OnSortedRangeRows(SortEventArgs e)
        {
        }

        /// <summary>
        /// Returns null for an empty position; otherwise returns the result of GetCellAt, cast to
        /// GridCell.
        /// </summary>
        public GridCell FindCell(GridPosition position)
        {
            GridCell cell = null;

            if (!position.IsEmpty())
            {
                cell = (GridCell)GetCellAt(this, position.GetRow(), position.Column);
            }

            return cell;
        }

        /// <summary>
        /// The array is sized by the current column count; with 3 columns it holds the cells at
        /// (row,0), (row,1) and (row,2).
        /// </summary>
        public virtual GridCell[] GetRowCells(int row)
        {
            GridCell[] cells;
            int i;

            cells = new GridCell[GetColumnCount(Columns)];

            for (i = 0; i < GetColumnCount(Columns); i++)
            {
                cells[i] = (GridCell)GetCellAt(this, row, i);
            }

            return cells;
        }

        /// <summary>
        /// Same pattern as GetRowCells, walking rows 0 to the row count minus one at a fixed
        /// column.
        /// </summary>
        public virtual GridCell[] GetColumnCells(int column)
        {
            int i;
            GridCell[] cells;

            cells = new GridCell[GetRowCount(Rows)];

            for (i = 0; i < GetRowCount(Rows); i++)
            {
                cells[i] = (GridCell)GetCellAt(this, i, column);
            }

            return cells;
        }

        /// <summary>
        /// Backed by cachedWidth; ClearSortState runs only when the value actually changes, so
        /// assigning the same value does nothing.
        /// </summary>
        [DefaultValue(0)]
        public int LeftColumn
        {
            get
            {
                return cachedWidth;
            }
            set
            {
                if (cachedWidth != value)
                {
                    cachedWidth = value;
                    ClearSortState(this);
                }
            }
        }

        /// <summary>
        /// Caps LeftColumn at the row count with no lower bound: LeftColumn 10 with 4 rows gives 4,
        /// and LeftColumn 2 gives 2.
        /// </summary>
        [SpecialName]
        public int ComputeFirstVisibleColumn()
        {
            int h;

            if (LeftColumn > GetRowCount(Rows))
            {
                h = GetRowCount(Rows);
            }
            else
            {
                h = LeftColumn;
            }

            return h;
        }

        /// <summary>
        /// Backed by cachedHeight; like LeftColumn, it clears the sort state only on a real change.
        /// </summary>
        [DefaultValue(0)]
        public int TopRow
        {
            get
            {
                return cachedHeight;
            }
            set
            {
                if (cachedHeight != value)
                {
                    cachedHeight = value;
                    ClearSortState(this);
                }
            }
        }

        /// <summary>
        /// Caps TopRow at the column count, for example TopRow 7 with 5 columns gives 5.
        /// </summary>
        [SpecialName]
        public int ComputeLastVisibleColumn()
        {
            int h;

            h = TopRow > GetColumnCount(Columns) ? GetColumnCount(Columns) : TopRow;

            return h;
        }

        /// <summary>
        /// Casts the rows field on every read; it is hidden from the designer and not serialized.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridRowModel Rows
        {
            get
            {
                return (GridRowModel)rows;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColumnLayoutBase Columns
        {
            get
            {
                return (ColumnLayoutBase)columns;
            }
        }

        /// <summary>
        /// An empty position gives None. Otherwise the row is compared with LeftColumn and the
        /// column with TopRow. With LeftColumn 2 and TopRow 1, (1,0) is Corner, (1,3) is FrozenRow,
        /// (5,0) is FrozenColumn and (5,5) is Scrollable.
        /// </summary>
        public CellBounds GetSelectionKind(GridPosition position)
        {
            CellBounds relation;
            bool frozenRow;
            bool frozenColumn;

            if (position.IsEmpty())
            {
                return CellBounds.None;
            }

            frozenRow = position.GetRow() < LeftColumn;
            frozenColumn = position.Column < TopRow;

            if (frozenRow && frozenColumn)
            {
                relation = CellBounds.Corner;
            }
            else if (frozenRow)
            {
                relation = CellBounds.FrozenRow;
            }
            else if (frozenColumn)
            {
                relation = CellBounds.FrozenColumn;
            }
            else
            {
                relation = CellBounds.Scrollable;
            }

            return relation;
        }

        /// <summary>
        /// Gives Empty when there are no rows or no columns. Otherwise it spans inclusive indices:
        /// 5 rows and 3 columns give (0,0,4,2).
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TextRange FullRange
        {
            get
            {
                TextRange range;

                if (GetRowCount(Rows) <= 0 || GetColumnCount(Columns) <= 0)
                {
                    range = TextRange.Empty;
                }
                else
                {
                    range = new TextRange(0, 0, GetRowCount(Rows) - 1, GetColumnCount(Columns) - 1);
                }

                return range;
            }
        }

        /// <summary>
        /// Subscribers are stored in cellPainting under the same locked add and remove pattern as
        /// the sort events.
        /// </summary>
        public event CellPaintEventHandler CellPainting
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                cellPainting = (CellPaintEventHandler)CombineHandlers(cellPainting, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                cellPainting = (CellPaintEventHandler)RemoveHandler(cellPainting, value);
            }
        }

        /// <summary>
        /// Writes a debug message containing the data source row before any subscriber runs.
        /// </summary>
        public virtual void PaintCell2(ExceptionEventArgs e)
        {
            WriteDebugMessage(JoinStrings(StringTable.GetFormatName(213744), GetDataSourceRow(e).ToString()));

            if (cellPainting != null)
            {
                InvokeDataBinding(cellPainting, this, e);
            }

            // Checked after subscribers have run, so the row's state at that point decides whether
            // routing happens.
            if (IsDataRowValid(e))
            {
                return;
            }

            // Routes the event, then sets the row flag to true.
            RouteEvent(this, GetDataSourceRow(e), StringTable.GetFormatName(213802));
            SetDataRowFlag(e, true);
        }

        /// <summary>
        /// Backed by isInitialized; ForwardRightToLeftChanged is raised only when the value
        /// changes.
        /// </summary>
        [Localizable(true), Description("Change the right-to-left layout."), DefaultValue(false), Category("Appearance"), Browsable(true)]
        public bool RightToLeftLayout
        {
            get
            {
                return isInitialized;
            }
            set
            {
                if (isInitialized != value)
                {
                    isInitialized = value;
                    ForwardRightToLeftChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Windows Forms reads CreateParams when it creates the handle, so the flag is ORed into
        /// ExStyle at that point.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams newParameters = base.CreateParams;
                bool cannotGuessFromNumber1 = RightToLeftLayout;
                if (cannotGuessFromNumber1)
                {
                    newParameters.ExStyle |= FlagBit22;
                }
                return newParameters;
            }
        }

        /// <summary>
        /// Always reports RightToLeft.No and discards any assigned value.
        /// </summary>
        [Browsable(false), DefaultValue(RightToLeft.No), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override RightToLeft RightToLeft
        {
            get
            {
                return RightToLeft.No;
            }
            set
            {
            }
        }
    }
}

/*
 * Abstract grid control on a scroll host that keeps scroll, paging and padding settings, auto-size
 * switches and the stored cell positions, while derived classes supply the row and column models
 * through two factory methods. AutoSizeCells sizes a range by visiting its columns and then its
 * rows between release and reset calls on both models. It then optionally stretches the columns
 * and rows. UpdateLayout drops stored positions and the selection flag when they fall outside the
 * grid range. HitTest, GetRangeSize and GetRangeBounds turn between points and cells by using the
 * row and column models' positions, widths and heights.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using CellAddressing;
using ColumnCollections;
using ColumnVisibility;
using ControlFlags;
using DrawingModel;
using Editing;
using EditingOptions;
using Localization3;
using Controls.Views;
using RangeModel;
using Ranges;

namespace GridControls
{
  [ToolboxItem(false)]
  public abstract partial class GridBase2 : ScrollHostControl
  {
    #region Constants private
    const int FlagBit22 = 0x400000;
    const int FlagBit20 = 0x100000;
    #endregion

    #region Fields private
    int scrollStep;
    int pageSize;
    int leftPadding;
    int topPadding;
    bool autoSizeSuspended;
    bool autoSizeRows;
    GridPosition lastCell;
    object sourceData;
    EditHandler editHandler;
    /// <summary>
    /// Reset to GridPosition.Empty by UpdateLayout whenever it lies outside GridRange, as is
    /// SelectedCell.
    /// </summary>
    protected GridPosition ActiveCell;
    protected GridPosition SelectedCell;
    TextRange selectedRange;
    TextRange committedRange;
    bool isLayoutValid;
    CellEditor activeEditor;
    bool isEditing;
    object editValue;
    GridPosition activeCell;
    bool isDirty;
    object dataSourceValue;
    object cachedStyle;
    object cachedHeader;
    int cachedWidth;
    int cachedHeight;
    object rows;
    object columns;
    object cellPainting;
    bool isInitialized;
    object hoverState;
    object dataSource;
    object focusState;
    EditFlags scrollBehavior;
    bool isCaptured;
    #endregion

    #region Properties
    /// <summary>
    /// DefaultValue only guides the designer; it does not assign the backing field.
    /// </summary>
    [DefaultValue(20)]
    public int ScrollStep
    {
      get
      {
        return this.scrollStep;
      }
      set
      {
        this.scrollStep = value;
      }
    }

    [DefaultValue(50)]
    public int PageSize
    {
      get
      {
        return this.pageSize;
      }
      set
      {
        this.pageSize = value;
      }
    }

    [DefaultValue(0)]
    public int LeftPadding
    {
      get
      {
        return this.leftPadding;
      }
      set
      {
        this.leftPadding = value;
      }
    }

    [DefaultValue(0)]
    public int TopPadding
    {
      get
      {
        return this.topPadding;
      }
      set
      {
        this.topPadding = value;
      }
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Derived classes build the row model here, and CreateColumnsObject builds the column model.
    /// </summary>
    protected abstract GridRowModel CreateRowsObject();

    protected abstract ColumnLayoutBase CreateColumnsObject();

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    }

    /// <summary>
    /// BeginUpdate and EndUpdate bracket the work even for an empty range, which skips all sizing.
    /// </summary>
    public virtual void AutoSizeCells(TextRange range)
    {
      this.BeginUpdate();
      if (!range.IsEmpty())
      {
        InvokeRowsRelease(this.Rows);
        InvokeColumnsRelease(this.Columns);
        // The finally block makes the clear and reset calls run even if a set-range call throws.
        try
        {
          // Columns and then rows go from last to first, so rows 2-4 and columns 1-3 give columns
          // 3, 2 and 1, each over rows 2..4, and then rows 4, 3 and 2, each over columns 1..3.
          for (int column = range.End.Column; column >= range.Start.Column; column--)
          {
            InvokeColumnsSetRange(this.Columns, column, false, range.Start.GetRow(), range.End.GetRow());
          }
          for (int row = range.End.GetRow(); row >= range.Start.GetRow(); row--)
          {
            InvokeRowsSetRange(this.Rows, row, false, range.Start.Column, range.End.Column);
          }
        }
        finally
        {
          InvokeRowsClear(this.Rows);
          InvokeColumnsReset(this.Columns);
        }
        // Column stretching depends on AutoSizeSuspended being true, and row stretching on
        // AutoSizeRows.
        if (this.AutoSizeSuspended)
        {
          InvokeColumnsStretchToFit(this.Columns);
        }
        if (this.AutoSizeRows)
        {
          InvokeRowsStretchToFit(this.Rows);
        }
      }
      this.EndUpdate(false);
    }

    /// <summary>
    /// Applies the range overload to the whole GridRange.
    /// </summary>
    public virtual void AutoSizeCells()
    {
      InvokeAutoSizeCells(this, this.GridRange);
    }

    [DefaultValue(false)]
    public bool AutoSizeSuspended
    {
      get
      {
        return this.autoSizeSuspended;
      }
      set
      {
        this.autoSizeSuspended = value;
      }
    }

    [DefaultValue(false)]
    public bool AutoSizeRows
    {
      get
      {
        return this.autoSizeRows;
      }
      set
      {
        this.autoSizeRows = value;
      }
    }

    /// <summary>
    /// Empties each stored position that has left the grid range, then checks the selection against
    /// the same range.
    /// </summary>
    public virtual void UpdateLayout()
    {
      TextRange gridRange = this.GridRange;
      if (!this.SelectedCell.IsEmpty() && !gridRange.ContainsPosition(this.SelectedCell))
      {
        this.SelectedCell = GridPosition.Empty;
      }
      if (!this.ActiveCell.IsEmpty() && !gridRange.ContainsPosition(this.ActiveCell))
      {
        this.ActiveCell = GridPosition.Empty;
      }
      if (!this.lastCell.IsEmpty() && !gridRange.ContainsPosition(this.lastCell))
      {
        this.lastCell = GridPosition.Empty;
      }
      RangeSet validCells = new RangeSet(gridRange);
      GridPosition currentCell = InvokeGetCurrentCell(this.Selection);
      bool selectionValid;
      // The selection fails if its current cell is outside the range. An empty selection counts as
      // valid. Otherwise its snapshot must lie within the range set.
      if (!currentCell.IsEmpty() && !gridRange.ContainsPosition(currentCell))
      {
        selectionValid = false;
      }
      else if (IsSelectionEmpty(this.Selection))
      {
        selectionValid = true;
      }
      else
      {
        selectionValid = ContainsRange(validCells, GetSelectionSnapshot(this.Selection));
      }
      if (!selectionValid)
      {
        SetSelectionFlag(this.Selection, false);
      }
    }

    /// <summary>
    /// Turns the range found for the position into pixel bounds through GetRangeBounds.
    /// </summary>
    public Rectangle GetCellBounds(GridPosition position)
    {
      return this.GetRangeBounds(GetCellRangeAt(this, position));
    }

    public virtual GridPosition HitTest(Point position)
    {
      // The row is looked up first, and if either the row or the column lookup gives no value,
      // GridPosition.Empty is returned.
      int? row = this.Rows.FindRowAtPosition(position.Y);
      if (row.HasValue)
      {
        int? column = this.Columns.FindColumnAtPosition(position.X);
        if (column.HasValue)
        {
          return this.ResolveCell(new GridPosition(row.Value, column.Value));
        }
      }
      return GridPosition.Empty;
    }

    /// <summary>
    /// Sums per-column widths and per-row heights, so columns 1..2 with widths 30 and 40 give a
    /// width of 70.
    /// </summary>
    public Size GetRangeSize(TextRange range)
    {
      if (range.IsEmpty())
      {
        return Size.Empty;
      }
      int width = 0;
      for (int column = range.Start.Column; column <= range.End.Column; column++)
      {
        width += GetColumnWidth(this.Columns, column);
      }
      int height = 0;
      for (int row = range.Start.GetRow(); row <= range.End.GetRow(); row++)
      {
        height += GetRowHeight(this.Rows, row);
      }
      return new Size(width, height);
    }

    public Rectangle GetRangeBounds(TextRange range)
    {
      if (range.IsEmpty())
      {
        return Rectangle.Empty;
      }
      // A negative start column or row throws before its offset is read. The message is formatted
      // with the offending index.
      if (range.Start.Column < 0)
      {
        throw new ArgumentOutOfRangeException((string)FormatText(StringTable.GetFormatName(213458), range.Start.Column));
      }
      int left = GetColumnStart(this.Columns, range.Start.Column);
      if (range.Start.GetRow() < 0)
      {
        throw new ArgumentOutOfRangeException((string)FormatText(StringTable.GetFormatName(213546), range.Start.GetRow()));
      }
      int top = GetRowOffset(this.Rows, range.Start.GetRow());
      Size gridSize = this.GetRangeSize(range);
      // A zero-sized range also gives Rectangle.Empty rather than a rectangle at the origin
      // offset.
      if (gridSize.IsEmpty)
      {
        return Rectangle.Empty;
      }
      return new Rectangle(new Point(left, top), gridSize);
    }
    #endregion

    public abstract bool EnableSort { get; set; }
    public abstract GridCell GetCell(int row, int col);
  }
}

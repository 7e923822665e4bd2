/*
 * Keeps an ordered list of row objects for a grid and exposes it as the grid's row model: count,
 * indexer, heights and auto-size modes all read from that list. Inserts and removals are checked
 * against the current count before the list changes, then layout is deferred and row events are
 * raised. Removal raises RowsRemoving while the rows still exist and RowsRemoved afterwards, while
 * insertion raises only RowsAdded. Moving a row is done by adjacent swaps, and handler fields are
 * stored as plain objects, combined in accessors that lock on the instance.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace GridRows
{
  public abstract class RowCollection : ColumnCollections.GridRowModel
    , IEnumerable<App.Grid4.GridSelection2>
  {
    /// <summary>
    /// The row list starts empty, so Count is zero until rows are inserted.
    /// </summary>
    protected RowCollection(GridControls.GridBase2 grid) : base(grid)
    {
      rows = new List<App.Grid4.GridSelection2>();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsRangeValid(int index, int count)
    {
      // The range is valid only if it lies wholly inside the list: with Count 5, index 3 and count
      // 2 give an end of 5, which is valid, but count 3 gives 6 and fails. On an empty list every
      // range fails, and the checked addition throws on overflow instead of wrapping.
      return index >= 0
        && index < Count
        && count > 0
        && checked(index + count) <= Count;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool CanInsertRange(int index, int count)
    {
      // Unlike IsRangeValid, index may equal Count so rows can be appended, but a zero count is
      // still rejected, so inserting an empty array throws.
      return index <= Count
        && index >= 0
        && count > 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected void InsertRowRange(int index, App.Grid4.GridSelection2[] items)
    {
      if (!CanInsertRange(index, items.Length))
      {
        throw new Exceptions.ProcessingException(
        Localization3.StringTable.GetFormatName(216962));
      }

      // Inserting each item at index+i keeps the array's order: [A,B] at 1 into [X,Y] gives
      // [X,A,B,Y].
      for (int i = 0; i < items.Length; i++)
      {
        rows.Insert(checked(index + i), items[i]);
      }

      // Layout is deferred before the event, and OnRowsAdded also refreshes layout after notifying
      // handlers.
      PerformDeferredLayout();
      OnRowsAdded(new Events.Interval.IntervalEventArgs(index, items.Length));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RemoveRowAt(int index)
    {
      RemoveRange(index, 1);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void RemoveRange(int index, int count)
    {
      Events.Interval.IntervalEventArgs cols;

      if (!IsRangeValid(index, count))
      {
        throw new Exceptions.ProcessingException(
        Localization3.StringTable.GetFormatName(216992));
      }

      // The same args object goes to both events, so handlers before and after removal see an
      // identical range.
      cols = new Events.Interval.IntervalEventArgs(index, count);
      // Raised before the list shrinks so handlers can still read the doomed rows through the
      // indexer.
      OnRowsRemoving(cols);
      rows.RemoveRange(index, count);
      OnRowsRemoved(cols);
      PerformDeferredLayout();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SortRange(int from, int to)
    {
      // Moves the row at from to position to, shifting the rows between by one; from 1 to 3 on
      // [A,B,C,D] swaps (1,2) then (2,3), giving [A,C,D,B].
      if (from == to)
      {
        return;
      }

      if (from >= to)
      {
        for (int i = from; i > to; i = checked(i - 1))
        {
          SwapRows(i, checked(i - 1));
        }
      }
      else
      {
        for (int i = from; i < to; i = checked(i + 1))
        {
          SwapRows(i, checked(i + 1));
        }
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SwapRows(int a, int b)
    {
      App.Grid4.GridSelection2 tmp;
      App.Grid4.GridSelection2 other;

      // Swapping a row with itself does nothing, not even a layout pass.
      if (a == b)
      {
        return;
      }

      // The reads go through the indexer but the writes use the list directly, so an index outside
      // the list still throws on assignment.
      tmp = this[a];
      other = this[b];
      rows[a] = other;
      rows[b] = tmp;
      // No row event is raised for a swap; only layout is deferred.
      PerformDeferredLayout();
    }

    public event global::ColumnsEventHandler RowsAdded
    {
      [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
      add
      {
        rowsAdded = (global::ColumnsEventHandler)
        Delegate.Combine((Delegate)rowsAdded, value);
      }
      [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
      remove
      {
        rowsAdded = (global::ColumnsEventHandler)
        Delegate.Remove((Delegate)rowsAdded, value);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual void OnRowsAdded(Events.Interval.IntervalEventArgs cols)
    {
      if (rowsAdded != null)
      {
        ((global::ColumnsEventHandler)rowsAdded)(this, cols);
      }

      // Layout is refreshed whether or not any handler is attached.
      RefreshLayout();
    }

    public event global::ColumnsEventHandler RowsRemoved
    {
      [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
      add
      {
        rowsRemoved = (global::ColumnsEventHandler)
        Delegate.Combine((Delegate)rowsRemoved, value);
      }
      [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
      remove
      {
        rowsRemoved = (global::ColumnsEventHandler)
        Delegate.Remove((Delegate)rowsRemoved, value);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual void OnRowsRemoved(Events.Interval.IntervalEventArgs cols)
    {
      if (rowsRemoved != null)
      {
        ((global::ColumnsEventHandler)rowsRemoved)(this, cols);
      }

      RefreshLayout();
    }

    public event global::ColumnsEventHandler RowsRemoving
    {
      [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
      add
      {
        rowsRemoving = (global::ColumnsEventHandler)
        Delegate.Combine((Delegate)rowsRemoving, value);
      }
      [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
      remove
      {
        rowsRemoving = (global::ColumnsEventHandler)
        Delegate.Remove((Delegate)rowsRemoving, value);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual void OnRowsRemoving(Events.Interval.IntervalEventArgs cols)
    {
      // Unlike the added and removed hooks, this one triggers no layout refresh.
      if (rowsRemoving == null)
      {
        return;
      }

      ((global::ColumnsEventHandler)rowsRemoving)(this, cols);
    }

    public App.Grid4.GridSelection2 this[int index]
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        // Out-of-range indexes yield null rather than throwing.
        if (index >= 0 && index < rows.Count)
        {
          return rows[index];
        }

        return null;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void OnLayout()
    {
      base.OnLayout();
      return;
    }

    public event global::Events.Item2.ListChangedEventHandler ListChanged
    {
      [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
      add
      {
        listChanged = (global::Events.Item2.ListChangedEventHandler)
        Delegate.Combine((Delegate)listChanged, value);
      }
      [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
      remove
      {
        listChanged = (global::Events.Item2.ListChangedEventHandler)
        Delegate.Remove((Delegate)listChanged, value);
      }
    }

    /// <summary>
    /// Layout is deferred even when no handler listens.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnListChanged(Events.Item.ItemEventArgs a)
    {
      PerformDeferredLayout();

      if (listChanged == null)
      {
        return;
      }

      ((global::Events.Item2.ListChangedEventHandler)listChanged)(this, a);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int IndexOfRow(App.Grid4.GridSelection2 a)
    {

      return rows.IndexOf(a);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ReselectRows()
    {
      List<int> rslt;

      // Asks the grid's column layout for the columns within the visible horizontal span, then
      // auto-sizes from the first to the last index returned.
      rslt = ((ColumnVisibility.ColumnLayoutBase)((GridControls.GridBase2)Grid).Columns).CollectColumnsInRange(
      ((DrawingModel.ScrollHostControl)Grid).GetVisibleBounds().X,
      ((DrawingModel.ScrollHostControl)Grid).GetVisibleBounds().Width,
      true,
      false);

      // An empty result means no column lies in view, so nothing is resized.
      if (rslt.Count <= 0)
      {
        return;
      }

      AutoSizeRowRange(false, rslt[0], rslt[checked(rslt.Count - 1)]);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ClearRows()
    {
      // Returning early on an empty list also keeps RemoveRange from throwing, since a zero count
      // never passes IsRangeValid.
      if (Count == 0)
      {
        return;
      }

      ((ControlSync.SyncedControls)((GridControls.GridBase2)Grid).DataSource).Clear2();
      // The grid's data source is cleared before the rows are removed and the removal events fire.
      RemoveRange(0, Count);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override int GetHeight(int a)
    {

      return this[a].GetRowCount();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void SetHeight(int a, int b)
    {

      this[a].SelectRow(b);
      return;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override LayoutTypes.AutoSizeMode GetAutoSizeMode(int a)
    {

      return this[a].GetMode();
    }

    public override int Count
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {

        return rows.Count;
      }
    }

    /// <summary>
    /// This hands out the list's own enumerator, so changing rows while enumerating throws.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public IEnumerator<App.Grid4.GridSelection2> GetEnumerator()
    {

      return rows.GetEnumerator();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    IEnumerator IEnumerable.GetEnumerator()
    {

      return ((IEnumerable)rows).GetEnumerator();
    }

    /// <summary>
    /// Backing store for all row access; its order is the display order that the swap and insert
    /// methods maintain.
    /// </summary>
    List<App.Grid4.GridSelection2> rows;
    /// <summary>
    /// Delegates for the four events, kept as objects and cast back to their handler types when
    /// combined or invoked.
    /// </summary>
    object rowsAdded, rowsRemoved, rowsRemoving, listChanged;
  }
}

/*
 * Identifies one grid cell as a value of three parts: a position, the GridCell found there and the
 * owning GridBase2. Sizing, value access, display text and editor coordination for that cell all
 * go through the grid and through the controller returned by GridCell.GetController. Instance
 * methods call the internal static helpers at the end, which cast loosely typed objects to
 * concrete grid, cell, editor, cache and accessor types. TryCommit, Select, IsCellEmpty and
 * IsEditable each compare the cell the controller currently holds with this reference. Equality is
 * by position plus reference identity of the cell and the grid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using CellAddressing;
using Diagnostics2;
using Editors;
using Exceptions;
using GridControls;
using Interaction;
using Localization3;
using Controls.Views;
using PageCaching;
using RangeModel;
using ValueConversion;
using Reflection.Accessors;
using Views2;

namespace CellEvents
{
    public struct CellReference
    {
        /// <summary>
        /// Built in the static constructor with a null grid, GridPosition.Empty and a null cell;
        /// IsEmpty compares against it with IsSameAs.
        /// </summary>
        public static readonly CellReference Empty;

        public GridPosition Position;

        public GridCell Element;

        public GridBase2 Grid;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static CellReference()
        {
            // Runs before Empty is assigned, so whatever Bootstrapper.Initialize prepares is in
            // place when the first instance is built.
            Bootstrapper.Initialize();
            Empty = new CellReference(null, GridPosition.Empty, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CellReference(GridBase2 grid, GridPosition position, GridCell cell)
        {
            Element = cell;
            Grid = grid;
            Position = position;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CellReference(GridBase2 grid, GridPosition position)
        {
            Position = position;
            Grid = grid;
            // The cell is looked up through FindCell on the grid, so a null grid throws
            // NullReferenceException here, and a non-GridCell result throws InvalidCastException.
            Element = (GridCell)GetCellAt(Grid, Position);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Size ComputeSize(Size available)
        {
            // With no cell the result is Size.Empty even when Grid is null, because the grid check
            // comes second.
            if (Element == null)
            {
                return Size.Empty;
            }
            if (Grid == null)
            {
                throw new ProcessingException(StringTable.GetFormatName(217854));
            }
            // The view measures the whole cell, which may cover several columns and lines; the
            // next steps share that size out per column and per line.
            Size result = MeasureElement(GetView(Element), this, available);
            TextRange range = ToCellRange(Grid, Position);
            // Rounded up, so a measured width of 100 over a ColumnSpan of 3 gives 33.33 and then
            // 34. A span of 0 gives infinity, and the checked cast throws OverflowException.
            result.Width = checked((int)Ceil((float)result.Width / (float)range.ColumnSpan));
            result.Height = checked((int)Ceil((float)result.Height / (float)range.LineSpan));
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TryCommit()
        {
            if (Element == null)
            {
                throw new ProcessingException((string)ConcatStrings(StringTable.GetFormatName(217882), Position.ToString()));
            }
            if (Grid == null)
            {
                throw new ProcessingException(StringTable.GetFormatName(217926));
            }
            // With no controller, or with one whose GetIsActive is false, there is nothing to bind
            // and the call returns quietly.
            if (GetElement(Element) == null)
            {
                return;
            }
            if (!IsLocked(GetElement(Element)))
            {
                return;
            }
            // IsCellEmpty is true when the controller already holds this very cell, so binding
            // again is skipped.
            if (IsCellEmpty())
            {
                return;
            }
            // The selection host must accept focus at this position first; if Focus returns false,
            // no events are raised.
            if (!TryBeginEdit(GetDataSource(Grid), Position, true))
            {
                return;
            }
            CancelEventArgs args = new CancelEventArgs();
            // HandleBeforeClose receives args with Cancel initially false and may set it;
            // CheckBinding and HandleShown run only when it stays false.
            RaiseChanging(GetOwner(Grid), this, args);
            if (IsCancelled(args))
            {
                return;
            }
            RegisterElement(GetElement(Element), this);
            RaiseChanged(GetOwner(Grid), this, EventArgs.Empty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Select(bool force)
        {
            if (Element == null)
            {
                return true;
            }
            if (Grid == null)
            {
                return true;
            }
            // With no controller, or one whose HasDataModel is false, there is nothing to apply,
            // so selection is allowed.
            if (GetElement(Element) == null || !HasPendingUpdate(GetElement(Element)))
            {
                return true;
            }
            // Captured before CanApply so that HandleTick gets the cell the controller held when
            // the call began, which need not be this one.
            CellReference previous = GetCellOf(GetElement(Element));
            bool accepted = Accepts(GetElement(Element), force);
            if (!accepted)
            {
                // A refusal from CanApply is passed back to the caller, and no HandleTick is
                // raised.
                return false;
            }
            RaiseCommitted(GetOwner(Grid), previous, EventArgs.Empty);
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsCellEmpty()
        {
            // Missing cell, grid or controller all give false rather than throwing.
            if (Element == null || Grid == null)
            {
                return false;
            }
            if (GetElement(Element) == null)
            {
                return false;
            }
            if (!HasPendingUpdate(GetElement(Element)))
            {
                return false;
            }
            // True only when the controller's current item matches under IsSameAs, so the same
            // position with another grid or another GridCell instance gives false.
            return AreEqual(GetCellOf(GetElement(Element)), this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsEditable()
        {
            if (Element == null)
            {
                // Trace: with no cell the result is false; with a cell but no controller it is
                // true; with a controller whose GetIsEnabled is true it is true; otherwise it is
                // true unless the controller already holds this cell.
                return false;
            }
            if (GetElement(Element) == null)
            {
                return true;
            }
            if (IsDirty(GetElement(Element)))
            {
                return true;
            }
            return !IsCellEmpty();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Refresh()
        {
            // Without a cell or a grid nothing is invalidated and no error is raised.
            if (Element != null && Grid != null)
            {
                InvalidateCell2(Grid, Position);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public string GetDisplayText()
        {
            if (Element == null)
            {
                // Null here means there is no cell, as distinct from string.Empty, which means the
                // read value was null.
                return null;
            }
            string text;
            try
            {
                // The value is read through the CurrentPage of the cell's Model; when a controller
                // exists it formats the value, otherwise ToString is used.
                object value = ReadValue(GetSource(GetModel(Element)), this);
                if (GetElement(Element) != null)
                {
                    text = (string)FormatValue(GetElement(Element), value);
                }
                else if (value != null)
                {
                    text = value.ToString();
                }
                else
                {
                    text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                // Any failure in reading or formatting becomes text: the string-table entry
                // followed by the exception message, so callers never see the exception.
                text = (string)ConcatStrings(StringTable.GetFormatName(217954), GetMessage(ex));
            }
            return text;
        }

        public object Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Same read path as GetDisplayText but with no null checks or catch, so a null
                // Element throws NullReferenceException and accessor errors propagate.
                return ReadValue(GetSource(GetModel(Element)), this);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Writes through the same CurrentPage accessor, passing this reference so the
                // accessor can locate the cell.
                WriteValue(GetSource(GetModel(Element)), this, value);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public TextRange GetCellRange()
        {
            // No null check on Grid; a null grid throws NullReferenceException inside the helper.
            return ToCellRange(Grid, Position);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsEmpty()
        {
            return IsSameAs(Empty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // Only the position is hashed, which stays consistent with IsSameAs because equal
            // references always share a position; references at one position in different grids
            // collide but compare unequal.
            return Position.GetHashCode();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsSameAs(CellReference other)
        {
            // The cell and the grid are compared by reference, not by value, so two distinct but
            // equivalent GridCell objects make the references unequal.
            return AreSamePositions(Position, other.Position) && object.ReferenceEquals(Element, other.Element) && object.ReferenceEquals(Grid, other.Grid);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            // Anything that is not a boxed CellReference, null included, gives false.
            return obj is CellReference && IsSameAs((CellReference)obj);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator ==(CellReference a, CellReference b)
        {
            return a.IsSameAs(b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator !=(CellReference a, CellReference b)
        {
            return !a.IsSameAs(b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return Position.ToString();
        }

        /// <summary>
        /// Most helpers below take object arguments, cast them to one concrete type and make a
        /// single call or member read; none checks for null, so null input throws
        /// NullReferenceException and a wrong type throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCellAt(object grid, GridPosition position) => ((GridBase2)grid).FindCell(position);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetView(object cell) => ((GridCell)cell).View;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Size MeasureElement(object view, CellReference cell, Size available) => ((ViewElement)view).Measure(cell, available);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static TextRange ToCellRange(object grid, GridPosition position) => ((GridBase2)grid).PositionToCellRange(position);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double Ceil(double value)
        {
            // Callers pass a float, which is widened to double before rounding up.
            return System.Math.Ceiling(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second)
        {
            // string.Concat treats a null part as empty, so a missing table entry or message still
            // yields a string.
            return string.Concat((string)first, (string)second);
        }

        /// <summary>
        /// The same controller object is cast to ValueEditorControl by the editor helpers and to
        /// ValueConverter by FormatValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetElement(object cell) => ((GridCell)cell).GetController();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsLocked(object editor) => ((ValueEditorControl)editor).GetIsActive();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDataSource(object grid) => ((GridBase2)grid).SelectionHost;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool TryBeginEdit(object host, GridPosition position, bool value) => ((CellHosting.CellHost)host).Focus(position, value);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetOwner(object grid) => ((GridBase2)grid).GetSelectionModel();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RaiseChanging(object owner, CellReference cell, object args) => ((InteractiveItemList)owner).HandleBeforeClose(cell, (CancelEventArgs)args);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsCancelled(object args) => ((CancelEventArgs)args).Cancel;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RegisterElement(object editor, CellReference cell) => ((ValueEditorControl)editor).CheckBinding(cell);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RaiseChanged(object owner, CellReference cell, object args) => ((InteractiveItemList)owner).HandleShown(cell, (EventArgs)args);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool HasPendingUpdate(object editor) => ((ValueEditorControl)editor).HasDataModel();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static CellReference GetCellOf(object editor) => ((ValueEditorControl)editor).GetCurrentItem();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool Accepts(object editor, bool force) => ((ValueEditorControl)editor).CanApply(force);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RaiseCommitted(object owner, CellReference cell, object args) => ((InteractiveItemList)owner).HandleTick(cell, (System.EventArgs)args);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AreEqual(CellReference a, CellReference b)
        {
            // Uses the == operator above, so this is the same test as IsSameAs.
            return a == b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsDirty(object editor) => ((ValueEditorControl)editor).GetIsEnabled();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvalidateCell2(object grid, GridPosition position) => ((GridBase2)grid).InvalidateCell(position);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetModel(object cell) => ((GridCell)cell).Model;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSource(object cache) => ((PageCache)cache).CurrentPage;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadValue(object accessor, CellReference cell) => ((PropertyAccessor)accessor).GetValue(cell);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatValue(object converter, object value) => ((ValueConverter)converter).GetDisplayString(value);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMessage(object exception) => ((Exception)exception).Message;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteValue(object accessor, CellReference cell, object value) => ((PropertyAccessor)accessor).SetValue(cell, value);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AreSamePositions(GridPosition a, GridPosition b)
        {
            // Delegates to GridPosition's own == operator, so position equality follows that
            // type's rules.
            return a == b;
        }
    }
}

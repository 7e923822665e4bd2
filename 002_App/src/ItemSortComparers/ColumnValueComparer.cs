/*
 * Provides three sort comparers for list rows and items, each returning a negative, zero or
 * positive result and negating it for descending order. ColumnValueComparer and
 * ObjectColumnComparer read a cell value through a ListColumn, the first via the row object of a
 * CellData and the second from the item directly. Both place null or DBNull values before real
 * ones, compare strings ignoring case in the current culture and other values through IComparable,
 * and consult a second comparer held in a field when the result is zero. ItemTextComparer orders
 * Elements by their sort value, or by header text when either value is missing. Private static
 * helpers hold the casts each comparer needs.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using Cells;
using Columns;
using Elements;

namespace ItemSortComparers
{
        /// <summary>
        /// Compares and sorts rows by the values of a column.
        /// </summary>
        public partial class ColumnValueComparer :IComparer, IComparer<CellData>
        {
                /// <summary>
                /// The ListColumn passed to the constructor, stored as object and cast back in
                /// ReadValue.
                /// </summary>
                object column;
                /// <summary>
                /// With None, every comparison returns 0; only Descending negates the result, so
                /// Ascending and any other value keep it.
                /// </summary>
                SortOrder order;

                /// <summary>
                /// Optional tie-breaker: when not null it must be a ColumnValueComparer, because
                /// InvokeCompare casts it to one, and it decides rows that this column leaves
                /// equal.
                /// </summary>
                object comparer;

                /// <summary>
                /// Constructs a new instance.
                /// </summary>
                /// <param name="column">the column whose values are compared.</param>
                /// <param name="order">one of <see cref="SortOrder"/> values.</param>
                public ColumnValueComparer(ListColumn column, SortOrder order)
                {
                        InitializeInstance(this);

                        this.column = column;

                        this.order = order;
                }

                /// <summary>
                /// Compares two <see cref="CellData"/> and sorts according to its column.
                /// </summary>
                /// <seealso cref="IComparer.Compare"/>
                public int Compare(object a, object b)
                {
                        // Non-generic entry point; both arguments must be CellData, or the cast
                        // throws InvalidCastException.
                        return Compare((CellData)a, (CellData)b);
                }

                /// <summary>
                /// Compares two <see cref="CellData"/> and sorts according to its column.
                /// </summary>
                /// <seealso cref="IComparer.Compare"/>
                public int Compare(CellData a, CellData b) {
                        int compareResult = 0;

                        object valuea, valueb;

                        // Checked before any lookup, so an unsorted comparer never reads cell
                        // values.
                        if (order == SortOrder.None)
                        {
                                return 0;
                        }

                        // The cell's row object is the key the column uses to look up the value to
                        // sort on.
                        valuea = ReadValue(column, GetSortKey(a));

                        valueb = ReadValue(column, GetSortKey(b));

                        bool skipA = ((DBNull.Value == valuea) || (null == valuea));

                        bool skipB = ((DBNull.Value == valueb) || (null == valueb));

                        //if values are INCOMPARABLE to each other, consider them EQUAL.
                        if (skipA && skipB)
                        {
                                compareResult = 0;
                        }
                        else if (skipA)
                        {
                                // A missing value sorts before a present one: null against 5 gives
                                // -1 here, and Descending turns that into 1, so missing values
                                // then go last.
                                compareResult = -1;
                        }
                        else if (skipB)
                        {
                                compareResult = 1;
                        }
                        else
                        {
                                compareResult = CompareValues(valuea, valueb);
                        }

                        // The tie-breaker below runs after this negation, so its result keeps its
                        // own order and is not flipped again here.
                        if (order == SortOrder.Descending)
                        {
                                compareResult = -compareResult;
                        }

                        // Only exact ties reach the second comparer, which applies its own column
                        // and order to the same two cells.
                        if ((compareResult == 0) && (comparer != null))
                        {
                                compareResult = InvokeCompare(comparer, a, b);
                        }

                        return compareResult;
                }

                /// <summary>
                /// Compares two <see cref="IComparable"/>s.
                /// </summary>
                public int CompareValues(object a, object b)
                {
                        // Strings compare ignoring case in the current culture, so "apple" and
                        // "Apple" give 0; b must then be a string too, because CompareStrings
                        // casts it.
                        string stringa = (a as string);

                        if (null != stringa)
                        {
                                return CompareStrings(stringa, b, StringComparison.CurrentCultureIgnoreCase);
                        }

                        IComparable comparablea = (a as IComparable);

                        // A value that is neither a string nor IComparable counts as equal to
                        // anything, which leaves the order to the tie-breaker.
                        if (null == comparablea)
                        {
                                return 0;
                        }

                        // b is passed to CompareTo unchanged, so it normally needs to be the same
                        // type as a.
                        return CompareComparable(comparablea, b);
                }

                /// <summary>
                /// Callers pass CellData; any other type makes the cast throw.
                /// </summary>
                static object GetSortKey(object cell)
                {
                        return ((CellData)cell).GetRowObject();
                }

                static object ReadValue(object listColumn, object key)
                {
                        return ((ListColumn)listColumn).GetCellValue(key);
                }

                static int InvokeCompare(object target, object left, object right)
                {
                        return ((ColumnValueComparer)target).Compare((CellData)left, (CellData)right);
                }

                static int CompareStrings(object left, object right, System.StringComparison comparison)
                {
                        return System.String.Compare((System.String)left, (System.String)right, comparison);
                }

                static int CompareComparable(object left, object right)
                {
                        return ((System.IComparable)left).CompareTo(right);
                }
            /// <summary>
            /// Has an empty body; each constructor calls it first, and it has no effect.
            /// </summary>
            internal static void InitializeInstance(object a) { }
        }
}
namespace TextSortComparers
{
        /// <summary>
        /// Compares and sorts items by their sort key, or by their text where a key is missing.
        /// </summary>
        public partial class ItemTextComparer : IComparer<Element>
        {
                /// <summary>
                /// Descending negates the comparison; Ascending and None both keep it as computed.
                /// </summary>
                SortOrder order;

                /// <summary>
                /// Constructs a new instance.
                /// </summary>
                /// <param name="order">one of <see cref="SortOrder"/> values.</param>
                public ItemTextComparer(SortOrder order)
                {
                        InitializeInstance(this);

                        this.order = order;
                }

                /// <summary>
                /// Compares two <see cref="Element"/> by their sort key, or by their text where a key is missing.
                /// </summary>
                public int Compare(Element a, Element b) {
                        int answer = 0;

                        // Keys are used only when both items have one; if either is missing, both
                        // fall back to header text, so a keyed item and an unkeyed item compare by
                        // text.
                        if ((GetSortKey(a) == null) || (GetSortKey(b) == null))
                        {
                                // String.Compare orders a null header before any string and treats
                                // two null headers as equal.
                                answer = CompareStrings(GetDisplayText(a), GetDisplayText(b), System.StringComparison.CurrentCultureIgnoreCase);
                        }
                        else
                        {
                                // The left key must implement IComparable; the right key is passed
                                // to CompareTo unchanged.
                                answer = CompareComparable(GetSortKey(a), GetSortKey(b));
                        }

                        bool descending = (order == SortOrder.Descending);

                        int result = descending ? -answer : answer;

                        return result;
                }

                static object GetSortKey(object element)
                {
                        return ((Element)element).GetSortValue();
                }

                static int CompareComparable(object left, object right)
                {
                        return ((System.IComparable)left).CompareTo(right);
                }

                static object GetDisplayText(object element)
                {
                        return ((Element)element).GetHeader();
                }

                static int CompareStrings(object left, object right, System.StringComparison comparison)
                {
                        return System.String.Compare((System.String)left, (System.String)right, comparison);
                }
            internal static void InitializeInstance(object a) { }
        }
}
namespace ObjectSortComparers
{
        public partial class ObjectColumnComparer : IComparer, IComparer<object>
        {
                /// <summary>
                /// The ListColumn from the constructor; items are handed to it directly, with no
                /// row-object lookup.
                /// </summary>
                object column;
                SortOrder order;

                /// <summary>
                /// Optional tie-breaker: when not null it must be an ObjectColumnComparer, because
                /// InvokeCompare casts it to one.
                /// </summary>
                object comparer;

        	public ObjectColumnComparer(ListColumn column, SortOrder order)
                {
                        InitializeInstance(this);

                        this.column = column;

                        this.order = order;
                }

                public int Compare(object a, object b)
                {
                        int compareResult = 0;

                        object valuea, valueb;

                        // Both values are read before the order check below, so the column is
                        // queried even when the order is None.
                        valuea = ReadValue(column, a);

                        valueb = ReadValue(column, b);

                        if (order == SortOrder.None)
                        {
                                return 0;
                        }

                        bool skipA = ((DBNull.Value == valuea) || (null == valuea));

                        bool skipB = ((DBNull.Value == valueb) || (null == valueb));

                        //if values are INCOMPARABLE to each other, consider them EQUAL.
                        if (skipA && skipB)
                        {
                                compareResult = 0;
                        }
                        else if (skipA)
                        {
                                // A missing value sorts first when ascending and last once
                                // Descending negates this -1.
                                compareResult = -1;
                        }
                        else if (skipB)
                        {
                                compareResult = 1;
                        }
                        else
                        {
                                compareResult = CompareValues(valuea, valueb);
                        }

                        if (order == SortOrder.Descending)
                        {
                                compareResult = -compareResult;
                        }

                        // Only results that are still zero after negation go to the second
                        // comparer, whose own order is then used as returned.
                        if ((compareResult == 0) && (comparer != null))
                        {
                                compareResult = InvokeCompare(comparer, a, b);
                        }

                        return compareResult;
                }

                public int CompareValues(object a, object b)
                {
                        // Same rules as the row comparer: strings compare ignoring case in the
                        // current culture, and b must then also be a string.
                        string stringa = (a as string);

                        if (stringa != null)
                        {
                                return CompareStrings(stringa, b, StringComparison.CurrentCultureIgnoreCase);
                        }

                        IComparable comparablea = (a as IComparable);

                        // A value that is not IComparable compares as equal, leaving the
                        // tie-breaker to decide.
                        if (comparablea == null)
                        {
                                return 0;
                        }

                        return CompareComparable(comparablea, b);
                }

                /// <summary>
                /// The item itself is the lookup key passed to GetCellValue.
                /// </summary>
                static object ReadValue(object listColumn, object item)
                {
                        return ((ListColumn)listColumn).GetCellValue(item);
                }

                static int InvokeCompare(object target, object left, object right)
                {
                        return ((ObjectSortComparers.ObjectColumnComparer)target).Compare((System.Object)left, (System.Object)right);
                }

                static int CompareStrings(object left, object right, System.StringComparison comparison)
                {
                        return System.String.Compare((System.String)left, (System.String)right, comparison);
                }

                static int CompareComparable(object left, object right)
                {
                        return ((System.IComparable)left).CompareTo(right);
                }
            internal static void InitializeInstance(object a) { }
        }
}

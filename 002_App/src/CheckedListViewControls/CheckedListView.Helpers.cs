/*
 * Static one-line wrappers that each take loosely typed object arguments, cast them to one
 * concrete type (CheckHandler, CheckedListView, ObjectListView, ListView, CheckListItem,
 * ArrayList, Hashtable, KeyEventArgs and others) and forward to a single member, returning its
 * result as object, bool or int. Every wrapper is marked NoInlining, so each stays its own call
 * frame that callers reach by name. A wrong argument type fails with InvalidCastException at the
 * cast, and a null reference passes the cast but fails when the member is used. The nested
 * CheckHandlerHolder decoration keeps a pen and an active flag and finds its item through its
 * owning CheckedListView. Defining TRACE here keeps the Trace.Assert call in CallAssert compiled
 * in.
 */
#define TRACE

#region Using directives

using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using App.Rendering.Decorations;
using Cells;
using Columns;
using HitTesting;
using Platform;
using Rendering.ListView;
using ModelFilter = Filters.Rules.Filter;

#endregion

namespace CheckedListViewControls
{
    public partial class CheckedListView : CheckedListBase
    {
        public partial class CheckHandlerHolder : DecorationBase
        {
            /// <summary>
            /// Finds this decoration's item by passing the owner's context and ItemKey to
            /// ResolveValue. The cast to CheckListItem throws if the resolved value is some other
            /// type.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private CheckedListView.CheckListItem GetAdapter() {
                return (CheckedListView.CheckListItem)ResolveValue(GetOwnerContext(GetListView()), ItemKey);
            }

            /// <summary>
            /// The pen used to draw the borders of each cell
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public System.Drawing.Pen GetPen() {
                // The pen is stored as object, so the cast back to Pen runs on every read. An
                // unset field returns null rather than throwing.
                return (System.Drawing.Pen)pen;
            }

            /// <summary>
            /// Any Pen is accepted, including null. The holder only keeps the reference.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void SetPen(System.Drawing.Pen a) {
                pen = a;
            }
            /// <summary>
            /// Stored as object and cast only in GetPen.
            /// </summary>
            private object pen;

            /// <summary>
            /// Owner is cast through object first so the compiler accepts the conversion whatever
            /// Owner's declared type is. The runtime still checks that it is a CheckedListView.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public CheckedListView GetListView() {
                return (CheckedListView)(object)Owner;
            }

            /// <summary>
            /// Returns the flag last written by SetIsActive. It is false until set.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool GetIsActive() {
                return isActive;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void SetIsActive(bool a) {
                isActive = a;
            }
            private bool isActive;
            
            /// <summary>
            /// Public and static, so one counter is shared by every holder instance. It starts at
            /// zero.
            /// </summary>
            public static int CreatedCount = 0;
        }
        
        /// <summary>
        /// Passes the sequence to CheckHandler.SetItems after casting it to the non-generic
        /// IEnumerable, so any typed collection is accepted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallAddObjects(object a, object b) => ((CheckHandler)a).SetItems((System.Collections.IEnumerable)b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallBaseUpdate(object a) => ((CheckedListBase)a).BaseUpdate();

        /// <summary>
        /// Count of the ListView's column header collection, for example 3 for a three-column view.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int CallHeaderCount(object a) => ((ListView.ColumnHeaderCollection)a).Count;

        /// <summary>
        /// Returns the non-generic enumerator typed as object. The caller must cast it back to
        /// IEnumerator before calling MoveNext.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CallHeaderEnumerator(object a) => ((ListView.ColumnHeaderCollection)a).GetEnumerator();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CallGetRenderer(object a) => ((ListColumn)a).Renderer;

        /// <summary>
        /// The value is cast to ItemRenderer, so null clears the renderer and any other type throws
        /// before assignment.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallSetRenderer(object a, object b) => ((ListColumn)a).Renderer = (ItemRenderer)b;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CallGetColumn(object a, int b) => ((Platform.ObjectListView)a).GetColumn(b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CallGetOwnerDrawn(object a) => ((ListColumn)a).IsOwnerDrawn;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallSetOwnerDrawn(object a, bool b) => ((ListColumn)a).IsOwnerDrawn = b;

        /// <summary>
        /// The overlay must be a CheckHandlerHolder, the nested decoration declared above.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallAddOverlay(object a, object b) => ((CheckedListView)a).AddOverlay((CheckHandlerHolder)b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CallGetItemForModel(object a, object b) => ((CheckHandler)a).FindRow(b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CallIsItemChecked(object a) => ((CheckListItem)a).IsChecked();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int CallGetItemCount(object a) => ((Platform.ObjectListView)a).GetItemCount();

        /// <summary>
        /// Maps a model object to its list item through ObjectListView.ModelToItem and returns that
        /// item as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CallModelToItem(object a, object b) => ((Platform.ObjectListView)a).ModelToItem(b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallApplyFilter(object a, object b) => ((CheckedListView)a).ApplyFilter((ModelFilter)b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CallGetSelectedObjects(object a) => ((Platform.ObjectListView)a).SelectedObjects;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int CallGetRowIndex(object a, object b) => ((CheckHandler)a).FindRowIndex(b);

        /// <summary>
        /// Replaces the selection with the given list. The argument must implement IList.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallSetSelectedObjects(object a, object b) => ((Platform.ObjectListView)a).SelectedObjects = (IList)b;

        /// <summary>
        /// ListView.RedrawItems takes a start and end index and an invalidate-only flag. When the
        /// flag is true, the range is only invalidated and repainted later. Indexes outside the
        /// item range throw ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallRedrawItems(object a, int b, int c, bool d) => ((ListView)a).RedrawItems(b, c, d);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallConfigureColumns(object a, object b) => ((CheckedListView)a).ConfigureColumns((ColumnSpec)b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int CallGetCount(object a) => ((CheckHandler)a).CountVisibleRows();

        /// <summary>
        /// True when the caller is on a thread other than the one that created the control's
        /// handle. In that case use CallInvoke instead of touching the control directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CallIsInvokeRequired(object a) => ((Control)a).InvokeRequired;

        /// <summary>
        /// Control.Invoke runs the delegate synchronously on the control's owning thread and
        /// returns the delegate's result, or null for a void delegate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CallInvoke(object a, object b) => ((Control)a).Invoke((Delegate)b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallResetState(object a) => ((CheckedListView)a).ResetState();

        /// <summary>
        /// Empties the per-object CheckState dictionary in place. Other holders of the same
        /// dictionary see the change.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallClearCheckStates(object a) => ((Dictionary<object, CheckState>)a).Clear();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallSetBatchMode(object a, bool b) => ((CheckedListView)a).SetBatchMode(b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallApplyGrouping(object a, object b) => ((CheckedListView)a).ApplyGrouping((GroupingStrategy)b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int CallGetIndexOf(object a, object b) => ((CheckHandler)a).FindInsertIndex(b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallSetItemLayout(object a, object b) => ((CheckedListView)a).SetItemLayout((LayoutStrategy)b);

        /// <summary>
        /// Suspends ListView repainting until the matching CallEndUpdate. Each call must be paired
        /// with one, or the view stays frozen.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallBeginUpdate(object a) => ((ListView)a).BeginUpdate();

        /// <summary>
        /// The only wrapper that does no cast. The raw argument goes unchanged to
        /// Interop.NativeMethods.GetSortIndex.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int CallGetSortIndex(object a)
        {
            return Interop.NativeMethods.GetSortIndex(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int CallGetModelIndex(object a, object b) => ((CheckHandler)a).GetRowCount(b);

        /// <summary>
        /// Scrolls the view until the item at this index is visible.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallEnsureVisible(object a, int b) => ((ListView)a).EnsureVisible(b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallSetTopItemIndex(object a, int b) => ((Platform.ObjectListView)a).TopItemIndex = b;

        /// <summary>
        /// Ends a CallBeginUpdate section and lets the ListView repaint.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallEndUpdate(object a) => ((ListView)a).EndUpdate();

        /// <summary>
        /// Returns the int result of CheckHandler.ApplySort.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int CallGetVisibleItemCount(object a) => ((CheckHandler)a).ApplySort();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int CallGetTopItemIndex(object a) => ((Platform.ObjectListView)a).TopItemIndex;

        /// <summary>
        /// The second and fourth arguments must implement IList, while the third only needs to be
        /// IEnumerable.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallReplaceItems(object a, object b, object c, object d) => ((CheckedListView)a).ReplaceItems((IList)b, (IEnumerable)c, (IList)d);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CallGetHeaderFormat(object a) => ((CheckedListView)a).HeaderFormat;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CallGetCellFormat(object a) => ((CheckedListView)a).CellFormat;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallSetHeaderFormat(object a, object b) => ((CheckedListView)a).HeaderFormat = (HeaderStyle)b;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallSetCellFormat(object a, object b) => ((CheckedListView)a).CellFormat = (CellStyle)b;

        /// <summary>
        /// Assigns the checked objects from the list. The argument must implement IList.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallSetCheckedObjects2(object a, object b) => ((Platform.ObjectListView)a).CheckedObjects = (IList)b;

        /// <summary>
        /// Forwards to CheckedListView.WrapObjectEnumerable and returns its result as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CallFindRow(object a, object b) => ((CheckedListView)a).WrapObjectEnumerable(b);

        /// <summary>
        /// ArrayList.Add returns the zero-based index of the new element. Adding to a list of two
        /// items returns 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int CallAddToList(object a, object b) => ((ArrayList)a).Add(b);

        /// <summary>
        /// Reverses the ArrayList in place. A list of A, B, C becomes C, B, A.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallReverseList(object a) => ((ArrayList)a).Reverse();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CallListEnumerator(object a) => ((ArrayList)a).GetEnumerator();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallRemoveRow(object a, object b) => ((CheckedListView)a).RemoveRow(b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallEnsureModelVisible(object a, object b) => ((Platform.ObjectListView)a).EnsureModelVisible(b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallSelectObject(object a, object b, bool c) => ((Platform.ObjectListView)a).SelectObject(b, c);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CallCreateItem(object a, object b) => ((CheckedListView)a).CreateItem(b);

        /// <summary>
        /// The Hashtable indexer adds the key or overwrites its existing value, so repeating a key
        /// keeps only the last value. A null key throws ArgumentNullException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallSetDictionaryEntry(object a, object b, object c) => ((Hashtable)a)[b] = c;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int CallListCount(object a) => ((ArrayList)a).Count;

        /// <summary>
        /// Hashtable.Keys is a live view of the table in no guaranteed order. Changing the table
        /// while enumerating it throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CallGetKeys(object a) => ((Hashtable)a).Keys;

        /// <summary>
        /// Returns CheckHandler.ComputeRowHeight for the given model.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int CallGetItemPosition(object a, object b) => ((CheckHandler)a).ComputeRowHeight(b);

        /// <summary>
        /// Plain Math.Min on two ints. For example, CallMin(5, 3) returns 3, and equal inputs
        /// return that value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int CallMin(int a, int b)
        {
            return Math.Min(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallBaseRelease(object a) => ((CheckedListBase)a).BaseRelease();

        /// <summary>
        /// Sets the object's CheckState through ObjectListView.SetObjectCheckedness and returns
        /// that method's bool result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CallSetObjectChecked(object a, object b, CheckState c) => ((Platform.ObjectListView)a).SetObjectCheckedness(b, c);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CallCanCheck(object a) => ((CheckListItem)a).CanCheck();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CallGetValue(object a) => ((CheckListItem)a).GetValue();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CallIsFilteredOut(object a, object b) => ((CheckedListView)a).IsFilteredOut(b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallRemoveObject(object a, object b) => ((CheckedListView)a).RemoveObject(b);

        /// <summary>
        /// Returns the item's parent from CheckListItem.GetParent, typed as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CallGetDisplayText(object a) => ((CheckListItem)a).GetParent();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CallGetModel(object a) => ((CheckListItem)a).Model;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallUpdateAdapter(object a) => ((CheckListItem)a).UpdateCursor();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CallPossibleFinishEditing(object a) => ((Platform.ObjectListView)a).PossibleFinishCellEditing();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CallGetSource(object a) => ((HitTestInfo)a).GetSource();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallAttachModel(object a, object b) => ((CheckedListView)a).AttachModel(b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CallGetSnapshot(object a) => ((CellData)a).GetSnapshot();

        /// <summary>
        /// Returns CheckListItem.GetDepth.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int CallGetCheckedCount(object a) => ((CheckListItem)a).GetDepth();

        /// <summary>
        /// ListViewItem.IndentCount sets the indent level of the item. Negative values throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallSetIndentCount(object a, int b) => ((ListViewItem)a).IndentCount = b;

        /// <summary>
        /// Calls the ItemCallback delegate with the CheckedListView and returns whatever the
        /// callback returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CallInvokeCallback(object a, object b) => ((ItemCallback)a).Invoke((CheckedListView)b);

        /// <summary>
        /// Trace.Assert is compiled only when TRACE is defined, as it is at the top of this file. A
        /// false argument reports a failure through the configured trace listeners.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallAssert(bool a)
        {
            Trace.Assert(a);
        }

        /// <summary>
        /// Replaces the base class's EventHandlers with the given set. The argument must be an
        /// EventHandlerSet.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallSetBaseCallback(object a, object b) => ((CheckedListBase)a).EventHandlers = (EventHandlerSet)b;

        /// <summary>
        /// Works for any ICollection, including ArrayList, Hashtable and arrays.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int CallCollectionCount(object a) => ((ICollection)a).Count;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CallCreateAdapter(object a, object b) => ((CheckedListView)a).WrapCheckedObjects((IList)b);

        /// <summary>
        /// Forwards to CheckedListView.UpdateObjectCheckedness.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallSortBy(object a, object b) => ((CheckedListView)a).UpdateObjectCheckedness(b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CallContainsModel(object a, object b) => ((CheckedListView)a).ContainsModel(b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CallLookupItem(object a, object b) => ((CheckedListView)a).LookupItem(b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallInvalidate(object a) => ((Control)a).Invalidate();

        /// <summary>
        /// Forwards to the list view's IsInputKey, which decides whether the control itself
        /// receives the key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CallIsInputKey(object a, Keys b) => ((CheckedListView)a).IsInputKey(b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CallGetFocusedItem(object a) => ((ListView)a).FocusedItem;

        /// <summary>
        /// Forwards the key event to CheckedListView.OnKeyDown. The argument must be a
        /// KeyEventArgs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallOnKeyDown(object a, object b) => ((CheckedListView)a).OnKeyDown((KeyEventArgs)b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Keys CallGetKeyCode(object a) => ((KeyEventArgs)a).KeyCode;

        /// <summary>
        /// Setting Handled to true marks the key as consumed, so the event's further handlers and
        /// default processing can skip it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallSetHandled(object a, bool b) => ((KeyEventArgs)a).Handled = b;

        /// <summary>
        /// Count of a List&lt;CheckListItem&gt;. A list of any other element type fails the cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int CallGetAdapterCount(object a) => ((List<CheckListItem>)a).Count;
    }
}

/*
 * Gives CheckedListView a set of static adapters on CheckListItem. Each takes untyped object
 * arguments, casts them to the list view, handler, item, enumerator or list it expects, and
 * forwards to a single member, so callers can drive items, the check handler and the cursor
 * without typed references. A wrong argument type surfaces as an InvalidCastException at the cast.
 * Alongside these are a comparer that orders items by their models, a lazy enumerator that reads
 * models from the owner's check handler by index, a holder that refreshes a fixed list of models,
 * and a wrapper whose GetEnumerator hands out either itself or a fresh instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Platform;

namespace CheckedListViewControls
{
    public partial class CheckedListView : CheckedListBase
    {
        public partial class CheckListItem
        {
            /// <summary>
            /// Reports the view's IsEnumerating flag.
            /// </summary>
            internal static bool GetShowCheckBoxes(object listView) {
                return ((CheckedListView)listView).IsEnumerating;
            }

            /// <summary>
            /// Returns the non-generic enumerator as object; callers pair it with MoveNextItem and
            /// CurrentOf, calling MoveNextItem before the first CurrentOf.
            /// </summary>
            internal static object EnumerateItems(object items) {
                return ((IEnumerable)items).GetEnumerator();
            }

            internal static object CurrentOf(object enumerator) {
                return ((IEnumerator)enumerator).Current;
            }

            /// <summary>
            /// Calls SetObjectCheckedness on the view typed as ObjectListView and returns its bool
            /// result unchanged.
            /// </summary>
            internal static bool SetChecked(object listView, object model, CheckState state) {
                return ((ObjectListView)listView).SetObjectCheckedness(model, state);
            }

            internal static bool MoveNextItem(object enumerator) {
                return ((IEnumerator)enumerator).MoveNext();
            }

            /// <summary>
            /// The argument must be an IDisposable; a null passes the cast but throws a
            /// NullReferenceException at the Dispose call.
            /// </summary>
            internal static void DisposeItem(object disposable) {
                ((IDisposable)disposable).Dispose();
            }

            internal static object FindItem(object handler, object model) {
                return ((CheckHandler)handler).FindRow(model);
            }

            /// <summary>
            /// The item must be a CheckListItem, while the value is passed through untouched.
            /// </summary>
            internal static object ProcessRow(object handler, object item, object value) {
                return ((CheckHandler)handler).ProcessItem((CheckListItem)item, value);
            }

            internal static void AddChildRow(object item, object parent) {
                ((CheckListItem)item).SetParent((CheckListItem)parent);
            }

            internal static void SetModel(object item, object model) {
                ((CheckListItem)item).Model = model;
            }

            internal static void ResetStateOf(object item) {
                ((CheckListItem)item).ResetState();
            }

            /// <summary>
            /// Returns the handler's IsExpanded result for the model.
            /// </summary>
            internal static bool ContainsItem(object handler, object model) {
                return ((CheckHandler)handler).IsExpanded(model);
            }

            /// <summary>
            /// Passes the bool to the handler's SetExpanded for the model.
            /// </summary>
            internal static void SetItemChecked(object handler, object model, bool value) {
                ((CheckHandler)handler).SetExpanded(model, value);
            }

            /// <summary>
            /// Returns the item's GetDepth value.
            /// </summary>
            internal static int CountChildren(object item) {
                return ((CheckListItem)item).GetDepth();
            }

            /// <summary>
            /// Only a List&lt;CheckListItem&gt; is accepted; any other IList fails the cast.
            /// </summary>
            internal static int GetItemCount(object items) {
                return ((List<CheckListItem>)items).Count;
            }

            /// <summary>
            /// Returns the item's GetDescendantCount value.
            /// </summary>
            internal static int GetDepthOf(object item) {
                return ((CheckListItem)item).GetDescendantCount();
            }

            internal static bool HasChildrenOf(object item) {
                return ((CheckListItem)item).HasChildItems();
            }

            internal static bool IsVisibleOf(object item) {
                return ((CheckListItem)item).Visible;
            }

            internal static void AddObjectsOf(object item, object models) {
                ((CheckListItem)item).AddObjects((IEnumerable)models);
            }

            internal static bool CanExpandOf(object item) {
                return ((CheckListItem)item).CanBeExpanded();
            }

            internal static void ExpandOf(object item) {
                ((CheckListItem)item).UpdateCursor();
            }

            internal static void CollapseOf(object item) {
                ((CheckListItem)item).Refresh();
            }

            internal static void RebuildOf(object item) {
                ((CheckListItem)item).DetachChildren();
            }

            internal static object GetSource(object handler) {
                return ((CheckHandler)handler).GetFilter();
            }

            /// <summary>
            /// GetCurrentCursor, GetWaitCursor and SetCurrentCursor let a caller save the current
            /// cursor, show the wait cursor and then restore the saved one; SetCurrentCursor needs
            /// a Cursor instance.
            /// </summary>
            internal static object GetCurrentCursor() {
                return Cursor.Current;
            }

            internal static bool GetIsReadOnly(object listView) {
                return ((CheckedListView)listView).IsReadOnly;
            }

            internal static object GetWaitCursor() {
                return Cursors.WaitCursor;
            }

            internal static void SetCurrentCursor(object cursor) {
                Cursor.Current = (Cursor)cursor;
            }

            /// <summary>
            /// Casts the getter to CellStyle, invokes it with the model and returns whatever it
            /// yields.
            /// </summary>
            internal static object InvokeValueGetter(object getter, object model) {
                return ((CellStyle)getter).Invoke(model);
            }

            internal static void SetChildrenOf(object item, object children) {
                ((CheckListItem)item).SetChildList((IList)children);
            }

            internal static void SetSelectedOf(object item, bool selected) {
                ((CheckListItem)item).SetSelected(selected);
            }

            /// <summary>
            /// Returns the index that IList.Add reports for the new entry.
            /// </summary>
            internal static int AddItem(object list, object value) {
                return ((IList)list).Add(value);
            }

            internal static void ClearChildrenOf(object item) {
                ((CheckListItem)item).ClearChildren();
            }

            /// <summary>
            /// The comparer must be an ItemComparer, so children are ordered by their models.
            /// </summary>
            internal static void SortChildrenOf(object item, object comparer) {
                ((CheckListItem)item).Sort((ItemComparer)comparer);
            }
        }

        /// <summary>
        /// Adapts a model-level IComparer to CheckListItem by comparing each item's Model. Both
        /// items must be non-null because their Model is read directly, and the sign of the result
        /// comes straight from the wrapped comparer.
        /// </summary>
        public class ItemComparer : IComparer<CheckListItem>
        {
            private IComparer comparer;

            public ItemComparer(IComparer comparer) {
                this.comparer = comparer;
            }

            public int Compare(CheckListItem x, CheckListItem y) {
                return this.comparer.Compare(x.Model, y.Model);
            }
        }

        /// <summary>
        /// Lazily yields each model of the owner's check handler, starting at index 0. State -2
        /// marks an enumerable not yet handed out, 0 an enumerator about to start, 1 one positioned
        /// on a row, and -1 one that is stepping or finished.
        /// </summary>
        private sealed class RowEnumerator : IEnumerable, IEnumerable<object>, IEnumerator<object>, IDisposable, IEnumerator
        {
            private object current;
            private int state;
            private int initialThreadId;
            public CheckedListView Owner;
            public int Index;

            public RowEnumerator(int state) {
                this.state = state;
                // The creating thread is recorded so that only this thread can reuse this instance
                // as its own enumerator.
                this.initialThreadId = Thread.CurrentThread.ManagedThreadId;
            }

            IEnumerator<object> IEnumerable<object>.GetEnumerator() {
                RowEnumerator enumerator;
                // The first call on the creating thread claims this object. Later calls, or calls
                // from other threads, get a new instance starting at state 0 that shares only
                // Owner.
                if (Thread.CurrentThread.ManagedThreadId == this.initialThreadId && this.state == -2) {
                    this.state = 0;
                    enumerator = this;
                } else {
                    enumerator = new RowEnumerator(0);
                    enumerator.Owner = this.Owner;
                }
                return enumerator;
            }

            IEnumerator IEnumerable.GetEnumerator() {
                return ((IEnumerable<object>)this).GetEnumerator();
            }

            /// <summary>
            /// With a row count of 2, the first call sets Index to 0 and returns true, and the
            /// second moves to 1 and returns true. The third moves to 2, finds it is not below the
            /// count, leaves state at -1 and returns false, so any further call also returns false.
            /// </summary>
            bool IEnumerator.MoveNext() {
                switch (this.state) {
                    case 0:
                        // Setting state to -1 before the bounds check means a failed check leaves
                        // the enumerator finished.
                        this.state = -1;
                        this.Index = 0;
                        break;
                    case 1:
                        this.state = -1;
                        this.Index++;
                        break;
                    default:
                        return false;
                }
                // The row count is read on every step, so rows added or removed during enumeration
                // change where it stops.
                if (this.Index < this.Owner.checkHandler.GetRowCount()) {
                    this.current = this.Owner.checkHandler.GetModelAt(this.Index);
                    this.state = 1;
                    return true;
                }
                return false;
            }

            object IEnumerator<object>.Current {
                get { return this.current; }
            }

            /// <summary>
            /// Reset is not supported; a new enumerator has to be obtained through GetEnumerator.
            /// </summary>
            void IEnumerator.Reset() {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Dispose does nothing, since the enumerator holds no resources.
            /// </summary>
            void IDisposable.Dispose() {
            }

            object IEnumerator.Current {
                get { return this.current; }
            }
        }

        /// <summary>
        /// Captures the owner and a model list so that RefreshObjects can later be called with
        /// exactly that list.
        /// </summary>
        private sealed class RefreshState
        {
            public CheckedListView Owner;
            public IList modelObjects;

            /// <summary>
            /// Owner is cast to ObjectListView, so it must be one when Refresh runs.
            /// </summary>
            public void Refresh() {
                ((ObjectListView)this.Owner).RefreshObjects(this.modelObjects);
            }
        }

        private sealed partial class CheckedObjectsWrapper : IEnumerable, IEnumerable<object>, IEnumerator<object>, IDisposable, IEnumerator
        {
            private object currentItem;
            private int state;
            private int initialThreadId;
            public CheckedListView Owner;
            public IList toCheck;
            public IList Source;
            public object Current;
            public ArrayList Pending;
            public ArrayList Visited;
            public Dictionary<object, bool> Lookup;
            public object CurrentObject;
            public IEnumerator Enumerator;
            public IDisposable Disposable;
            public IEnumerator SourceEnumerator;
            public IDisposable SourceDisposable;

            /// <summary>
            /// Follows the same reuse rule as RowEnumerator: on the creating thread in state -2 it
            /// reuses itself, and otherwise it returns a new instance with state 0 and the same
            /// Owner. In both cases toCheck is set from Source, so the returned enumerator works
            /// over Source.
            /// </summary>
            IEnumerator<object> IEnumerable<object>.GetEnumerator() {
                CheckedObjectsWrapper enumerator;
                if (Thread.CurrentThread.ManagedThreadId == this.initialThreadId && this.state == -2) {
                    this.state = 0;
                    enumerator = this;
                } else {
                    enumerator = new CheckedObjectsWrapper(0);
                    enumerator.Owner = this.Owner;
                }
                enumerator.toCheck = this.Source;
                return enumerator;
            }

            IEnumerator IEnumerable.GetEnumerator() {
                return ((IEnumerable<object>)this).GetEnumerator();
            }
        }
    }
}

/*
 * Extends a checked list view so that check-box clicks and the Left and Right keys drive its own
 * check handling, and a parent's check state is derived from its children. InitializeCheckHandler
 * puts a handler in checkHandler, either built directly or returned by a shared callback.
 * MakeListViewItem and OnKeyDown then use that handler to map a row's snapshot to a CheckListItem.
 * SetCheckedObjects and UpdateObjectCheckedness change state through base-class calls. A block of
 * static helpers takes Object arguments and casts each one to the type it needs before reaching
 * fields or calls.
 */
#define DEBUG

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

using System.Windows.Forms;

using Cells;
using HitTesting;
using Platform;

namespace CheckedListViewControls {
    public partial class CheckedListView : Platform.CheckedListBase {
        #region Events

        #region Initialization

        /// <summary>
        /// A hit on a check box finishes any open edit, then attaches the model taken from the hit
        /// source, and returns true without calling the base class. Any other hit area is left
        /// entirely to the base implementation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool ProcessLButtonDown(HitTestInfo hitTestInfo) {
            bool retval;
            if (hitTestInfo.State == EditState.CheckBox) {
                CallPossibleFinishEditing(this);
                CallAttachModel(this, CallGetSource(hitTestInfo));
                retval = true;
            } else {
                retval = base.ProcessLButtonDown(hitTestInfo);
            }
            return retval;
        }
        #endregion

        #endregion

        #region Commands

        /// <summary>
        /// Starts from the base cell, then looks up the model for the cell's snapshot. When no
        /// model is found the cell is returned unchanged. Otherwise its indent count is set from
        /// the model's checked count.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override CellData MakeListViewItem(int itemIndex) {
            CellData lvi = base.MakeListViewItem(itemIndex);
            CheckListItem nodeModel = (CheckListItem)CallGetItemForModel(checkHandler, CallGetSnapshot(lvi));
            if (nodeModel == null) return lvi;

            CallSetIndentCount(lvi, CallGetCheckedCount(nodeModel));

            return lvi;
        }

        #endregion

        #region Check handling

        /// <summary>
        /// If sharedCheckHandler is set, the handler comes from that callback; otherwise a new
        /// CheckHandler is built for this view. The assert runs before the handler is handed to the
        /// base class, so a null result is caught in debug builds first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void InitializeCheckHandler() {
            checkHandler = (CheckHandler)(sharedCheckHandler == null ? new CheckHandler(this) : CallInvokeCallback(sharedCheckHandler, this));
            CallAssert(checkHandler != null);
            CallSetBaseCallback(this, checkHandler);
        }

        /// <summary>
        /// A null or empty list returns at once. isUpdating guards against reentry: a call made
        /// while the loop is running returns without doing anything. The finally block clears the
        /// flag even when an iteration throws, so later calls are not blocked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void SetCheckedObjects(IList modelObjects) {
            if (modelObjects == null || CallCollectionCount(modelObjects) == 0) return;
            if (isUpdating) return;

            try {
                isUpdating = true;
                foreach (object model in (IEnumerable)CallCreateAdapter(this, modelObjects))
                    CallSortBy(this, model);
            } finally {
                isUpdating = false;
            }
        }

        /// <summary>
        /// Combines the children's check states. Children with no state are skipped. The first
        /// state found is kept, and any later state that differs turns the result into
        /// Indeterminate and stops the loop. For example, Checked then Checked gives Checked, while
        /// Checked then Unchecked gives Indeterminate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void UpdateObjectCheckedness(object model) {
            if (model == null) return;
            if (!CallContainsModel(this, model)) return;

            CheckState? state = null;
            foreach (object child in (IEnumerable)CallLookupItem(this, model)) {
                CheckState? childState = GetCheckState(child);
                if (!childState.HasValue) continue;
                if (!state.HasValue) {
                    state = childState;
                } else if (state.Value != childState.Value) {
                    state = CheckState.Indeterminate;
                    break;
                }
            }

            // When no child has a check state, or the model has no children at all, the parent is
            // left as it was.
            if (!state.HasValue) return;
            base.SetObjectCheckedness(model, state.Value);
        }

        #endregion

        #region Private

        /// <summary>
        /// Each call returns a new wrapper that holds this view and the given list. Nothing is
        /// iterated until the wrapper is enumerated.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual IEnumerable WrapCheckedObjects(IList modelObjects) {
            CheckedObjectsWrapper wrapper = new CheckedObjectsWrapper(-2);
            wrapper.owner = this;
            wrapper.source = modelObjects;
            return wrapper;
        }

        /// <summary>
        /// Like WrapCheckedObjects, but the wrapper holds a single model rather than a list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual IEnumerable WrapObjectEnumerable(Object model) {
            ObjectWrapper wrapper = new ObjectWrapper(-2);
            wrapper.owner = this;
            wrapper.model = model;
            return wrapper;
        }

        /// <summary>
        /// The base idle work runs first, and the control is then invalidated so it repaints
        /// afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void HandleApplicationIdle(Object sender, EventArgs e) {
            base.HandleApplicationIdle(sender, e);
            CallInvalidate(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool IsInputKey(Keys keyData) {
            // Masking with KeyCode drops modifier bits, so Shift+Left and Ctrl+Right also count as
            // input keys. Because of that they reach OnKeyDown instead of being taken by dialog
            // navigation.
            Keys keys = keyData & Keys.KeyCode;
            return (keys == Keys.Left || keys == Keys.Right) || base.IsInputKey(keyData);
        }

        /// <summary>
        /// With no focused cell, the key goes straight to the base class. Left and Right mark the
        /// event handled, but base.OnKeyDown still runs afterwards. Other keys pass through
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnKeyDown(KeyEventArgs e) {
            CellData focused = CallGetFocusedItem(this) as CellData;
            if (focused == null) {
                base.OnKeyDown(e);
                return;
            }

            object modelObject = CallGetSnapshot(focused);
            CheckListItem treeItem = (CheckListItem)CallGetItemForModel(checkHandler, modelObject);
            switch (CallGetKeyCode(e)) {
            case Keys.Left:
                if (CallIsItemChecked(treeItem)) {
                    CallRemoveObject(this, modelObject);
                } else {
                    // When the item is not checked, Left moves the selection to the model of the
                    // object returned here, but only if that object and its model are both
                    // non-null.
                    object parent = CallGetDisplayText(treeItem);
                    if (parent != null && CallGetModel(parent) != null)
                        CallSelectObject(this, CallGetModel(parent), true);
                }
                CallSetHandled(e, true);
                break;
            case Keys.Right:
                if (!CallIsItemChecked(treeItem)) {
                    if (CallCanCheck(treeItem))
                        CallRemoveRow(this, modelObject);
                } else {
                    // Right on a checked item selects the model of its first child. An item with
                    // no children leaves the selection as it is.
                    List<CheckListItem> children = treeItem.GetChildren();
                    if (CallGetAdapterCount(children) > 0)
                        CallSelectObject(this, CallGetModel(children[0]), true);
                }
                CallSetHandled(e, true);
                break;
            }
            base.OnKeyDown(e);
        }

        #endregion

        /// <summary>
        /// Fixed-result predicates; they take no input and have no side effects.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysTrue() => true;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysFalse() => false;

        #region Helpers

        /// <summary>
        /// The static helpers below take Object arguments and cast them to the types they need. An
        /// argument of the wrong type throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeAssemblyState() {
            Diagnostics2.Bootstrapper.Initialize();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetOwnerDraw(Object instance, bool value) { ((ListView)instance).OwnerDraw = value; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallInitializeCheckHandler(Object instance) { ((CheckedListView)instance).InitializeCheckHandler(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCachedCheckHandler(Object instance, Object value) { ((CheckedListView)instance).cachedCheckHandler = (CheckHandlerHolder)value; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetWrappedObject(Object instance) { return ((CheckHandler)instance).GetComparer(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetWrappedItem(Object instance, Object value) { ((CheckHandler)instance).SetComparer((HeaderStyle)value); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetWrappedList(Object instance) { return ((CheckHandler)instance).GetFilter(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetWrappedStates(Object instance, Object value) { ((CheckHandler)instance).SetFilter((CellStyle)value); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetCheckedObjects(Object instance) { return ((ObjectListView)instance).CheckedObjects; }

        /// <summary>
        /// ArrayList.AddRange throws ArgumentNullException when the value is null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddRangeToList(Object instance, Object value) { ((ArrayList)instance).AddRange((ICollection)value); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetIsEnumerating(Object instance) { return ((CheckedListView)instance).IsEnumerating; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CallSetCheckedObjects(Object instance, Object parameter1) { ((CheckedListView)instance).SetCheckedObjects((IList)parameter1); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearCheckedDictionary(Object instance) { ((Dictionary<Object, Boolean>)instance).Clear(); }

        /// <summary>
        /// Together with MoveNextItem, GetCurrentItem and DisposeEnumerator, this lets a caller
        /// drive an enumeration by hand: get the enumerator, call MoveNext, read Current, then
        /// dispose it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetEnumeratorOf(Object instance) { return ((IEnumerable)instance).GetEnumerator(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetCurrentItem(Object instance) { return ((IEnumerator)instance).Current; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCheckedState(Object instance, Object parameter1, Boolean parameter2) { ((CheckHandler)instance).SetExpanded(parameter1, parameter2); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Boolean MoveNextItem(Object instance) { return ((IEnumerator)instance).MoveNext(); }

        /// <summary>
        /// An enumerator that does not implement IDisposable makes this cast throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeEnumerator(Object instance) { ((IDisposable)instance).Dispose(); }

        /// <summary>
        /// Active in every build configuration, because this file defines DEBUG and Debug.Assert is
        /// compiled only when DEBUG is defined.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AssertCondition(Boolean condition, Object message) { Debug.Assert(condition, (String)message); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTriStateCheckBoxes(Object instance, Boolean value) { ((ObjectListView)instance).TriStateCheckBoxes = value; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetCheckedObjectsCache(Object instance) { return ((CheckedListView)instance).checkedObjectsCache; }

        /// <summary>
        /// A null value passes the cast, so the cache can be cleared this way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCheckedObjectsCache(Object instance, Object value) { ((CheckedListView)instance).checkedObjectsCache = (IEnumerable)value; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetWrappedItems(Object instance) { return ((CheckHandler)instance).GetItems(); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Object GetCheckHandler(Object instance) { return ((CheckedListView)instance).cachedCheckHandler; }

        #endregion

    }
}

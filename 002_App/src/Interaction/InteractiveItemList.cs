/*
 * Forwards the input, focus, drag and lifecycle events it receives for a cell reference to an
 * ordered collection of child components. The collection sits in one object-typed field that
 * AddItem or ResolveItem creates as an ItemFactory on first use. It is cast to List<ComponentBase>
 * for storage and iteration. Each public event method walks the items in insertion order and
 * passes the same cell and event-args object to a static Invoke helper, which casts both back and
 * calls the matching method on the item. HandleAnyItem is the only dispatcher that returns a
 * result and can stop early.
 */
using Abstractions;
using CellEvents;
using Diagnostics2;
using Controls.Events;
using ValueEvents2;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Interaction {
    public partial class InteractiveItemList : ComponentBase {
        /// <summary>
        /// Null until AddItem or ResolveItem first runs, then an ItemFactory that is never
        /// replaced; RemoveItem does not create it, and the event methods cast it without a null
        /// check, so one of the creating calls must run before any event arrives.
        /// </summary>
        private object items;

        /// <summary>
        /// Creating the collection here as well as in AddItem means a lookup made before any item
        /// is added still leaves a non-null, empty collection for the event methods to walk.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual ComponentBase ResolveItem(Type type) {
            if (items == null) {
                items = new ItemFactory();
            }
            // Reads through the TypedList<ComponentBase> view of the same ItemFactory that AddItem
            // and the event methods cast to List<ComponentBase>; what FindAssignable returns is
            // decided by that type.
            return ((TypedList<ComponentBase>)items).FindAssignable(type);
        }

        /// <summary>
        /// Duplicates are not checked, so an item added twice is kept twice and receives every
        /// event twice, once per entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void AddItem(ComponentBase item) {
            if (items == null) {
                items = new ItemFactory();
            }
            ((List<ComponentBase>)items).Add(item);
        }

        /// <summary>
        /// Before the collection exists there is nothing to remove and the call does nothing;
        /// afterwards List.Remove drops only the first matching entry, so an item added twice keeps
        /// one entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void RemoveItem(ComponentBase item) {
            if (items != null) {
                ((List<ComponentBase>)items).Remove(item);
            }
        }

        /// <summary>
        /// Items receive the event in the order they were added, and an exception from one item
        /// ends the loop before later items are called; adding or removing items from inside a
        /// handler makes the List enumerator throw InvalidOperationException on its next step.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnMouseDown(CellReference cell, MouseEventArgs e) {
            foreach (ComponentBase item in (List<ComponentBase>)items) {
                InvokeMouseDown(item, cell, e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnMouseUp(CellReference cell, MouseEventArgs e) {
            foreach (ComponentBase item in (List<ComponentBase>)items) {
                InvokeMouseUp(item, cell, e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnMouseMove(CellReference cell, MouseEventArgs e) {
            foreach (ComponentBase item in (List<ComponentBase>)items) {
                InvokeMouseMove(item, cell, e);
            }
        }

        /// <summary>
        /// Enter and leave take plain EventArgs, so the same object can be handed to every item
        /// without per-item state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnMouseEnter(CellReference cell, EventArgs e) {
            foreach (ComponentBase item in (List<ComponentBase>)items) {
                InvokeMouseEnter(item, cell, e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnMouseLeave(CellReference cell, EventArgs e) {
            foreach (ComponentBase item in (List<ComponentBase>)items) {
                InvokeMouseLeave(item, cell, e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnKeyUp(CellReference cell, KeyEventArgs e) {
            foreach (ComponentBase item in (List<ComponentBase>)items) {
                InvokeKeyUp(item, cell, e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnKeyDown(CellReference cell, KeyEventArgs e) {
            foreach (ComponentBase item in (List<ComponentBase>)items) {
                InvokeKeyDown(item, cell, e);
            }
        }

        /// <summary>
        /// The same KeyPressEventArgs goes to every item, so Handled or KeyChar set by one item is
        /// seen by the later ones; the loop itself does not check Handled and still calls every
        /// item.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnKeyPress(CellReference cell, KeyPressEventArgs e) {
            foreach (ComponentBase item in (List<ComponentBase>)items) {
                InvokeKeyPress(item, cell, e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnDoubleClick(CellReference cell, EventArgs e) {
            foreach (ComponentBase item in (List<ComponentBase>)items) {
                InvokeDoubleClick(item, cell, e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnClick(CellReference cell, EventArgs e) {
            // Unlike the other dispatchers this indexes the list and rereads the count on each
            // pass, so a change made by a handler does not throw. With items A, B, C, a handler
            // that adds D raises the count to 4 and D is clicked in the same pass. If A's handler
            // removes A, B moves to index 0 while the loop goes on at index 1, so B misses this
            // click.
            for (int index = 0; index < CountItems(items); index++) {
                InvokeClick(((List<ComponentBase>)items)[index], cell, e);
            }
        }

        /// <summary>
        /// One CancelEventArgs is shared by all items, so Cancel set by an earlier item is visible
        /// to later items and to the caller; every item is still called whatever Cancel holds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void HandleValidating(CellReference cell, CancelEventArgs e) {
            foreach (ComponentBase item in (List<ComponentBase>)items) {
                InvokeValidating(item, cell, e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void HandleResize(CellReference cell, EventArgs e) {
            foreach (ComponentBase item in (List<ComponentBase>)items) {
                InvokeResize(item, cell, e);
            }
        }

        /// <summary>
        /// Like HandleValidating, the shared CancelEventArgs collects Cancel from all items and the
        /// loop never stops early on it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void HandleFormClosing(CellReference cell, CancelEventArgs e) {
            foreach (ComponentBase item in (List<ComponentBase>)items) {
                InvokeFormClosing(item, cell, e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void HandleLostFocus(CellReference cell, EventArgs e) {
            foreach (ComponentBase item in (List<ComponentBase>)items) {
                InvokeLostFocus(item, cell, e);
            }
        }

        /// <summary>
        /// The payload object reaches every item unchanged apart from what an earlier item writes
        /// into it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void HandleDragPayload(CellReference cell, ValueEventArgs e) {
            foreach (ComponentBase item in (List<ComponentBase>)items) {
                InvokeDragPayload(item, cell, e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnValueChanged(CellReference cell, EventArgs e) {
            foreach (ComponentBase item in (List<ComponentBase>)items) {
                InvokeValueChanged(item, cell, e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void HandleBeforeClose(CellReference cell, CancelEventArgs e) {
            foreach (ComponentBase item in (List<ComponentBase>)items) {
                InvokeBeforeClose(item, cell, e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void HandleShown(CellReference cell, EventArgs e) {
            foreach (ComponentBase item in (List<ComponentBase>)items) {
                InvokeShown(item, cell, e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void HandleTick(CellReference cell, EventArgs e) {
            foreach (ComponentBase item in (List<ComponentBase>)items) {
                InvokeTick(item, cell, e);
            }
        }

        /// <summary>
        /// Acts as a logical AND over the items that short-circuits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HandleAnyItem(CellReference cell, EventArgs e) {
            foreach (ComponentBase item in (List<ComponentBase>)items) {
                // With items A, B, C where B returns false, C is never called and the method
                // returns false; items after the first false never see the event.
                if (!InvokeAnyItem(item, cell, e)) {
                    return false;
                }
            }
            // Reached only when every item returned true, which includes an empty collection.
            return true;
        }

        /// <summary>
        /// The shared DragEventArgs carries Effect from item to item, so the value left by the last
        /// item that sets it is what the caller sees.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnDragDrop(CellReference cell, DragEventArgs e) {
            foreach (ComponentBase item in (List<ComponentBase>)items) {
                InvokeDragDrop(item, cell, e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnDragEnter(CellReference cell, DragEventArgs e) {
            foreach (ComponentBase item in (List<ComponentBase>)items) {
                InvokeDragEnter(item, cell, e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnDragLeave(CellReference cell, EventArgs e) {
            foreach (ComponentBase item in (List<ComponentBase>)items) {
                InvokeDragLeave(item, cell, e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnDragOver(CellReference cell, DragEventArgs e) {
            foreach (ComponentBase item in (List<ComponentBase>)items) {
                InvokeDragOver(item, cell, e);
            }
        }

        /// <summary>
        /// As with the drag events, settings such as UseDefaultCursors made by one item stay on the
        /// shared args for the later items.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnGiveFeedback(CellReference cell, GiveFeedbackEventArgs e) {
            foreach (ComponentBase item in (List<ComponentBase>)items) {
                InvokeGiveFeedback(item, cell, e);
            }
        }

        /// <summary>
        /// Runs the bootstrap step before anything else and leaves the collection unallocated.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InteractiveItemList() {
            InitializeSupport();
            items = null;
            InitializeBase(this);
        }

        /// <summary>
        /// Each Invoke helper takes object arguments and casts them; an item that is not a
        /// ComponentBase, or args of the wrong type such as plain EventArgs where MouseEventArgs is
        /// expected, raises InvalidCastException at this point.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeMouseDown(object item, CellReference cell, object args) {
            ((ComponentBase)item).OnMouseDown(cell, (MouseEventArgs)args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeMouseUp(object item, CellReference cell, object args) {
            ((ComponentBase)item).OnMouseUp(cell, (MouseEventArgs)args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeMouseMove(object item, CellReference cell, object args) {
            ((ComponentBase)item).OnMouseMove(cell, (MouseEventArgs)args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeMouseEnter(object item, CellReference cell, object args) {
            ((ComponentBase)item).OnMouseEnter(cell, (EventArgs)args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeMouseLeave(object item, CellReference cell, object args) {
            ((ComponentBase)item).OnMouseLeave(cell, (EventArgs)args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeKeyUp(object item, CellReference cell, object args) {
            ((ComponentBase)item).OnKeyUp(cell, (KeyEventArgs)args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeKeyDown(object item, CellReference cell, object args) {
            ((ComponentBase)item).OnKeyDown(cell, (KeyEventArgs)args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeKeyPress(object item, CellReference cell, object args) {
            ((ComponentBase)item).OnKeyPress(cell, (KeyPressEventArgs)args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeDoubleClick(object item, CellReference cell, object args) {
            ((ComponentBase)item).OnDoubleClick(cell, (EventArgs)args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeClick(object item, CellReference cell, object args) {
            ((ComponentBase)item).OnClick(cell, (EventArgs)args);
        }

        /// <summary>
        /// Called by OnClick on every pass, so the bound follows additions and removals made during
        /// the loop.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int CountItems(object list) {
            return ((List<ComponentBase>)list).Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeValidating(object item, CellReference cell, object args) {
            ((ComponentBase)item).HandleValidating(cell, (CancelEventArgs)args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeResize(object item, CellReference cell, object args) {
            ((ComponentBase)item).HandleResize(cell, (EventArgs)args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeFormClosing(object item, CellReference cell, object args) {
            ((ComponentBase)item).HandleFormClosing(cell, (CancelEventArgs)args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeLostFocus(object item, CellReference cell, object args) {
            ((ComponentBase)item).HandleLostFocus(cell, (EventArgs)args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeDragPayload(object item, CellReference cell, object args) {
            ((ComponentBase)item).HandleDragPayload(cell, (ValueEventArgs)args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeValueChanged(object item, CellReference cell, object args) {
            ((ComponentBase)item).OnValueChanged(cell, (EventArgs)args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeBeforeClose(object item, CellReference cell, object args) {
            ((ComponentBase)item).HandleBeforeClose(cell, (CancelEventArgs)args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeShown(object item, CellReference cell, object args) {
            ((ComponentBase)item).HandleShown(cell, (EventArgs)args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeTick(object item, CellReference cell, object args) {
            ((ComponentBase)item).HandleTick(cell, (EventArgs)args);
        }

        /// <summary>
        /// The only helper that passes a result back; its bool drives the early return in
        /// HandleAnyItem.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool InvokeAnyItem(object item, CellReference cell, object args) {
            return ((ComponentBase)item).HandleAnyItem(cell, (EventArgs)args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeDragDrop(object item, CellReference cell, object args) {
            ((ComponentBase)item).OnDragDrop(cell, (DragEventArgs)args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeDragEnter(object item, CellReference cell, object args) {
            ((ComponentBase)item).OnDragEnter(cell, (DragEventArgs)args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeDragLeave(object item, CellReference cell, object args) {
            ((ComponentBase)item).OnDragLeave(cell, (EventArgs)args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeDragOver(object item, CellReference cell, object args) {
            ((ComponentBase)item).OnDragOver(cell, (DragEventArgs)args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeGiveFeedback(object item, CellReference cell, object args) {
            ((ComponentBase)item).OnGiveFeedback(cell, (GiveFeedbackEventArgs)args);
        }

        /// <summary>
        /// Bootstrapper.Initialize runs here for every list constructed and again in every
        /// ItemFactory constructor, so a list that creates its collection calls it twice.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeSupport() {
            Bootstrapper.Initialize();
        }

        public partial class ItemFactory : TypedList<ComponentBase> {
            /// <summary>
            /// Built only through the lazy creation in ResolveItem and AddItem, at most once per
            /// list, since the field is never reset to null.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public ItemFactory() {
                // The bootstrap step runs before InitializeListBase.
                PrepareRuntime();
                InitializeListBase(this);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void PrepareRuntime() {
                Bootstrapper.Initialize();
            }
            internal static void InitializeListBase(object a) { }
        }
        internal static void InitializeBase(object a) { }
    }
}

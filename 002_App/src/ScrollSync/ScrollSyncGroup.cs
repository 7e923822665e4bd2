/*
 * Keeps a set of scroll bars at one shared position and range. Getters read the first bar added,
 * and setters write every bar whose current value differs. When any bar raises Scroll, the
 * sender's value is copied to the others, and Action subscribers are then told which bar moved. A
 * flag stops that propagation from re-entering itself in case writing a value raises Scroll again.
 * Because every getter reads index 0, at least one bar must be added before any of them is called.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Controls.Numeric;
using SyncedControlGroups;
using App.Scrolling;
using App.Delegates;

using System.Runtime.CompilerServices;

namespace ScrollSync
{
    public class ScrollSyncGroup : ControlListBase<IScrollBar>
    {
        /// <summary>
        /// Bars kept in the order they were added; index 0 is the source for Value and every Get
        /// method.
        /// </summary>
        private List<IScrollBar> _scrollBars;

        private SenderEventHandler<IScrollBar> _action;

        /// <summary>
        /// Set only while OnScroll copies a value, so Scroll events raised during that copy are
        /// ignored.
        /// </summary>
        private bool _syncing;
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsSyncing() => _syncing;
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetSyncing(bool syncing) => _syncing = syncing;
        public long Value
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // With no bars added, the List indexer throws ArgumentOutOfRangeException.
                return GetCurrentValue(_scrollBars[0]);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                foreach (var scrollBar in _scrollBars)
                {
                    // Skips bars that already hold the value. This setter neither sets the syncing
                    // flag nor raises Action.
                    if (GetCurrentValue(scrollBar) != value)
                        SetCurrentValue(scrollBar, value);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public long GetMinimum()
        {
            return ReadMinimum(_scrollBars[0]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetMinimum(long value)
        {
            // Minimum is written on each bar on its own, with no check against Maximum.
            foreach (var scrollBar in _scrollBars)
                if (ReadMinimum(scrollBar) != value)
                    WriteMinimum(scrollBar, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public long GetMaximum()
        {
            return ReadMaximum(_scrollBars[0]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetMaximum(long value)
        {
            foreach (var scrollBar in _scrollBars)
            {
                if (ReadMaximum(scrollBar) != value)
                    WriteMaximum(scrollBar, value);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetLargeChange()
        {
            // LargeChange is an int, while the value, minimum and maximum are long.
            return ReadLargeChange(_scrollBars[0]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetLargeChange(int value)
        {
            foreach (var scrollBar in _scrollBars)
            {
                if (ReadLargeChange(scrollBar) != value)
                    WriteLargeChange(scrollBar, value);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ScrollSyncGroup()
        {
            _scrollBars = new List<IScrollBar>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddControl(IScrollBar scrollBar)
        {
            _scrollBars.Add(scrollBar);
            // A fresh delegate is created here, and RemoveControl creates another one. Detaching
            // still works because delegates with the same target and method compare equal.
            AttachScroll(scrollBar, new ScrollEventHandler(OnScroll));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnScroll(object sender, ScrollEventArgs e)
        {
            // Drops Scroll events raised by the writes below while this handler is already copying
            // a value.
            if (IsSyncing())
                return;

            SetSyncing(true);
            // For example, bars A, B and C sit at 10, and the user drags A to 25. Here value is
            // 25, then B and C are written 25 and A is skipped. A sender that is not an IScrollBar
            // becomes null, and the cast in GetCurrentValue then throws.
            long value = GetCurrentValue(sender as IScrollBar);
            foreach (var scrollBar in _scrollBars)
            {
                if (GetCurrentValue(scrollBar) != value)
                    SetCurrentValue(scrollBar, value);
            }
            // Cleared before Action runs, so a handler that scrolls a bar gets a full sync of its
            // own.
            SetSyncing(false);

            // With no subscribers, _action is null and nothing is notified.
            if (_action == null)
                return;
            _action(sender as IScrollBar);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveControl(IScrollBar scrollBar)
        {
            // Unhooks the handler first, so the bar stops driving the group before it leaves the
            // list.
            DetachScroll(scrollBar, new ScrollEventHandler(OnScroll));
            _scrollBars.Remove(scrollBar);
        }

        public event SenderEventHandler<IScrollBar> Action
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                // Lock-free subscribe: a new combined delegate is built from a snapshot of
                // _action. CompareExchange swaps it in only if _action still holds that snapshot,
                // and otherwise the loop retries with the newer value.
                var current = _action;
                SenderEventHandler<IScrollBar> previous;
                do
                {
                    previous = current;
                    SenderEventHandler<IScrollBar> combined =
                        (SenderEventHandler<IScrollBar>)(Delegate.Combine(previous, value));
                    current = System.Threading.Interlocked.
                       CompareExchange(ref _action, combined, previous);
                } while ((object)current != (object)previous);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                // Same retry loop as add. Delegate.Remove yields null once the last handler is
                // removed, which leaves _action null again.
                var current = _action;
                SenderEventHandler<IScrollBar> previous;
                do
                {
                    previous = current;
                    SenderEventHandler<IScrollBar> remaining =
                        (SenderEventHandler<IScrollBar>)(Delegate.Remove(previous, value));
                    current = System.Threading.Interlocked.
                       CompareExchange(ref _action, remaining, previous);
                } while ((object)current != (object)previous);
            }
        }
        /// <summary>
        /// These helpers take object and cast it. GetCurrentValue and SetCurrentValue cast to
        /// IRangeValue while the rest cast to IScrollBar, and a mismatched type throws
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long GetCurrentValue(object a) => ((IRangeValue)a).CurrentValue;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCurrentValue(object a, long b) => ((IRangeValue)a).CurrentValue = b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long ReadMinimum(object a) => ((IScrollBar)a).Minimum;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteMinimum(object a, long b) => ((IScrollBar)a).Minimum = b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long ReadMaximum(object a) => ((IScrollBar)a).Maximum;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteMaximum(object a, long b) => ((IScrollBar)a).Maximum = b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ReadLargeChange(object a) => ((IScrollBar)a).LargeChange;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteLargeChange(object a, int b) => ((IScrollBar)a).LargeChange = b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AttachScroll(object a, object b) => ((IScrollBar)a).Scroll += (ScrollEventHandler)b;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DetachScroll(object a, object b) => ((IScrollBar)a).Scroll -= (ScrollEventHandler)b;
    }
}

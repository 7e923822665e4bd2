/*
 * Wraps a catalog document with a lock flag and notifies listeners of changes to it. Lock and
 * Unlock must alternate, and each raises StateChanged carrying the new state. Complete raises
 * Finished, but only while the host is unlocked.
 */
using System.Runtime.CompilerServices;

namespace DocumentTracking
{
    public class DocumentHost
    {
        /// <summary>
        /// Carries the state a StateChanged notification reports: true when raised by Lock, false
        /// when raised by Unlock.
        /// </summary>
        public class StateChangedEventArgs : System.EventArgs
        {
            private bool active;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public StateChangedEventArgs(bool isActive)
            {
                SetActive(isActive);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool GetActive() => active;

            [MethodImpl(MethodImplOptions.NoInlining)]
            private void SetActive(bool isActive) => active = isActive;
        }

        private bool locked;

        /// <summary>
        /// Starts with an empty handler so the event can be raised without a null check even when
        /// nobody has subscribed.
        /// </summary>
        public event System.EventHandler<StateChangedEventArgs> StateChanged = delegate { };

        public event System.EventHandler<System.EventArgs> Finished = delegate { };

        private CatalogStore.ItemCatalog document;

        public CatalogStore.ItemCatalog Document
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => document;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set => document = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DocumentHost(CatalogStore.ItemCatalog document)
        {
            Document = document;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Lock()
        {
            // Locking twice in a row is rejected, so every true notification is followed by a
            // false one before the next true.
            if (locked)
                throw new System.InvalidOperationException();
            // The flag is set before the event is raised, so handlers already see the new state.
            locked = true;
            StateChanged(this, new StateChangedEventArgs(true));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Unlock()
        {
            if (!locked)
                throw new System.InvalidOperationException();
            locked = false;
            StateChanged(this, new StateChangedEventArgs(false));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Complete()
        {
            // A locked host cannot finish; callers must Unlock first.
            if (locked)
                throw new System.InvalidOperationException();
            Finished(this, new System.EventArgs());
        }
    }
}

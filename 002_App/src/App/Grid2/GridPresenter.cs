/*
 * A grid header cell that switches two shared bindings on and off, ViewState.Instance and
 * SortBehavior.Instance, and keeps its sort settings in a SortedStore found in the model's page
 * cache. Each switch compares the requested value with the current one and subscribes or
 * unsubscribes only when they differ. Sort state is a SortSpec pair of direction and comparer:
 * changing one half reads the current spec and writes a new one that keeps the other half.
 * RefreshGrid passes this cell, its grid and its range start to the bound SortBehavior, together
 * with the current comparer.
 */
using System;

namespace App.Grid2
{
    public class GridPresenter : GridModel.GridCell
    {
        /// <summary>
        /// Passes the default value of the base constructor's parameter as the cell value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GridPresenter() : base(default) => InitializeEnvironment();

        /// <summary>A header cell showing the given value (QueryVarControl passes the property name).</summary>
        public GridPresenter(object value) : base(value) => InitializeEnvironment();

        /// <summary>
        /// True only when the binding found for the ViewState type equals the shared
        /// ViewState.Instance. A different ViewState object, or no binding at all, gives false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsSingleState() => FindBinding(GetTypeFromHandle(typeof(States.ViewState).TypeHandle)) == States.ViewState.Instance;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ProcessFlags(bool value)
        {
            // A repeat call with the current value does nothing.
            if (value == IsSingleState())
            {
                return;
            }

            // Turning off removes the shared instance. Turning on, below, adds it.
            if (!value)
            {
                Unsubscribe(States.ViewState.Instance);
                return;
            }

            Subscribe(States.ViewState.Instance);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsOtherState() => FindBinding(GetTypeFromHandle(typeof(Behaviors.SortBehavior).TypeHandle)) == Behaviors.SortBehavior.Instance;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ProcessOtherFlags(bool value)
        {
            // Same pattern as ProcessFlags, but for SortBehavior.Instance.
            if (value == IsOtherState())
            {
                return;
            }

            if (!value)
            {
                Unsubscribe(Behaviors.SortBehavior.Instance);
                return;
            }

            Subscribe(Behaviors.SortBehavior.Instance);
        }

        /// <summary>
        /// The store is resolved again on every call, not cached. A page of another type fails the
        /// cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private SortedCollections.SortedStore GetSortedStore() => (SortedCollections.SortedStore)ResolveService(Model, GetTypeFromHandle(typeof(SortedCollections.SortedStore).TypeHandle));

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public App.Sorting2.SortSpec GetSortState() => ReadSortInfo(GetSortedStore());

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetSortState(App.Sorting2.SortSpec value) => WriteSortInfo(GetSortedStore(), value);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Collections.IComparer GetComparer() => GetSortState().comparer;

        /// <summary>
        /// Example: with spec (k, c1), SetComparer(c2) reads the spec, then writes (k, c2). This
        /// resolves the store twice, once to read and once to write.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetComparer(System.Collections.IComparer value) => SetSortState(new App.Sorting2.SortSpec(GetSortState().sortKey, value));

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SortingTypes.SortDirection GetSortKey() => GetSortState().sortKey;

        /// <summary>
        /// Mirror of SetComparer: it keeps the current comparer and replaces only the direction.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetSortKey(SortingTypes.SortDirection value) => SetSortState(new App.Sorting2.SortSpec(value, GetSortState().comparer));

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RefreshGrid(bool value)
        {
            // A binding of another type fails this cast. A missing binding gives null, which is
            // reported below.
            Behaviors.SortBehavior behavior = (Behaviors.SortBehavior)FindBinding(GetTypeFromHandle(typeof(Behaviors.SortBehavior).TypeHandle));

            if (behavior == null)
            {
                // The message text is looked up in the string table by its numeric id.
                throw new global::Exceptions.ProcessingException(Localization3.StringTable.GetFormatName(222376));
            }

            // The flag goes to Sort unchanged, with the comparer taken from the current sort
            // state.
            BindGrid(behavior, new CellEvents.CellReference((GridControls.GridBase2)Grid, Range.Start, (global::Controls.Views.GridCell)this), value, GetComparer());
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeEnvironment() => Diagnostics2.Bootstrapper.Initialize();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Type GetTypeFromHandle(RuntimeTypeHandle handle) => Type.GetTypeFromHandle(handle);

        /// <summary>
        /// These helpers take object parameters and cast inside, so a wrong type fails at run time
        /// at the cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveService(object cache, Type type) => ((PageCaching.PageCache)cache).FindPage(type);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static App.Sorting2.SortSpec ReadSortInfo(object store) => ((SortedCollections.SortedStore)store).Items;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteSortInfo(object store, App.Sorting2.SortSpec spec) => ((SortedCollections.SortedStore)store).Items = spec;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void BindGrid(object behavior, CellEvents.CellReference cell, bool value, object comparer) => ((Behaviors.SortBehavior)behavior).Sort(cell, value, (System.Collections.IComparer)comparer);
    }
}

/*
 * Keeps an ordered, index-addressable list of GridCell objects on top of CollectionBase, with
 * constructors that copy from an array or from another ItemCollection. Every public member
 * forwards through small internal static helpers that take object arguments, cast them, and call
 * the IList returned by CollectionBase.List, so CollectionBase's validation and change hooks run
 * on each add, insert, set and remove. Each constructor, including the nested enumerator's, calls
 * Diagnostics2.Bootstrapper.Initialize first. AddRange from another collection is driven by the
 * nested ItemEnumerator, which wraps the enumerator of CollectionBase's inner list.
 */
namespace TypedCollections
{
    /// <summary>
    /// None of CollectionBase's On* methods are overridden here, so the base OnValidate applies: a
    /// null GridCell is rejected with ArgumentNullException by Add, Insert, the indexer setter and
    /// Remove.
    /// </summary>
    public class ItemCollection : System.Collections.CollectionBase
    {
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        public ItemCollection()
        {
            Touch();
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        public ItemCollection(global::Controls.Views.GridCell[] value)
        {
            Touch();
            // Copying starts only after Touch. A null array fails inside AddRange when it reads
            // Length, and an empty array leaves the collection empty.
            InvokeAddRangeFromArray(this, value);
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        public ItemCollection(ItemCollection value)
        {
            Touch();
            // A null source throws inside GetEnumeratorOf before any item is copied.
            InvokeAddRangeFromCollection(this, value);
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        public virtual void AddRange(global::Controls.Views.GridCell[] value)
        {
            global::Controls.Views.GridCell[] items = value;
            // Items are appended one by one in array order and duplicates are kept, so [a, b, a]
            // gives Count 3 with a at indexes 0 and 2. If an element is null, the items before it
            // stay added and the exception ends the loop.
            for (int index = 0; index < items.Length; index++)
            {
                global::Controls.Views.GridCell item = items[index];
                InnerAdd(GetInnerList(this), item);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        public virtual void AddRange(ItemCollection value)
        {
            // The cast holds because GetEnumeratorOf calls the typed GetEnumerator, which returns
            // a new ItemEnumerator. If value is this same collection and is non-empty, the first
            // add changes the list being walked, and the next MoveNext throws
            // InvalidOperationException.
            ItemEnumerator enumerator = (ItemEnumerator)GetEnumeratorOf(value);
            try
            {
                while (InvokeMoveNext(enumerator))
                {
                    global::Controls.Views.GridCell item = (global::Controls.Views.GridCell)GetCurrentItemOf(enumerator);
                    InnerAdd(GetInnerList(this), item);
                }
            }
            finally
            {
                // Runs whether the loop finishes or throws, and disposes only when the enumerator
                // also implements IDisposable.
                System.IDisposable disposable = enumerator as System.IDisposable;
                if (disposable != null)
                {
                    InvokeDispose(disposable);
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        public virtual void Add(global::Controls.Views.GridCell value)
        {
            // The index returned by the list is discarded.
            InnerAdd(GetInnerList(this), value);
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        public virtual bool Contains(global::Controls.Views.GridCell value)
        {
            return InnerContains(GetInnerList(this), value);
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        public virtual int IndexOf(global::Controls.Views.GridCell value)
        {
            // Returns -1 when the cell is absent. When there are duplicates, it returns the lowest
            // matching index.
            return InnerIndexOf(GetInnerList(this), value);
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        public virtual void Insert(int index, global::Controls.Views.GridCell value)
        {
            // index may range from 0 to Count, so Insert(Count, x) behaves like Add. Any other
            // index throws ArgumentOutOfRangeException.
            InnerInsert(GetInnerList(this), index, value);
        }

        public virtual global::Controls.Views.GridCell this[int index]
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining
            )]
            get
            {
                // Valid indexes are 0 to Count - 1, and others throw ArgumentOutOfRangeException.
                // The cast throws InvalidCastException if a non-GridCell was stored through the
                // untyped IList that CollectionBase exposes.
                return (global::Controls.Views.GridCell)
                    InnerGetItem(GetInnerList(this), index);
            }

            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining
            )]
            set
            {
                InnerSetItem(GetInnerList(this), index, value);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        public virtual void Remove(global::Controls.Views.GridCell value)
        {
            // Removes only the first equal item. If no item matches, CollectionBase throws
            // ArgumentException instead of ignoring the call.
            InnerRemove(GetInnerList(this), value);
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        public virtual ItemEnumerator GetEnumerator()
        {
            // Each call returns a fresh enumerator positioned before the first item. Because its
            // return type differs, this method hides CollectionBase.GetEnumerator rather than
            // overriding it.
            return new ItemEnumerator(this);
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        internal static void Touch()
        {
            // Called at the start of every ItemCollection constructor, before any item is copied
            // in.
            Diagnostics2.Bootstrapper.Initialize();
        }

        /// <summary>
        /// These object-typed helpers recast their arguments, so passing the wrong type throws
        /// InvalidCastException. NoInlining keeps each one as a separate call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        internal static void InvokeAddRangeFromArray(object collection, object items) =>
            ((ItemCollection)collection).AddRange((global::Controls.Views.GridCell[])items);

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        internal static void InvokeAddRangeFromCollection(object collection, object items) =>
            ((ItemCollection)collection).AddRange((ItemCollection)items);

        /// <summary>
        /// Returns CollectionBase.List rather than InnerList, so every helper below goes through
        /// the base class's validation and On* hooks.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        internal static object GetInnerList(object collection) =>
            ((ItemCollection)collection).List;

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        internal static int InnerAdd(object list, object value) =>
            ((System.Collections.IList)list).Add(value);

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        internal static object GetEnumeratorOf(object collection) =>
            ((ItemCollection)collection).GetEnumerator();

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        internal static object GetCurrentItemOf(object enumerator) =>
            ((ItemCollection.ItemEnumerator)enumerator).CurrentItem();

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        internal static bool InvokeMoveNext(object enumerator) =>
            ((ItemCollection.ItemEnumerator)enumerator).MoveNext();

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        internal static void InvokeDispose(object disposable) =>
            ((System.IDisposable)disposable).Dispose();

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        internal static bool InnerContains(object list, object value) =>
            ((System.Collections.IList)list).Contains(value);

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        internal static int InnerIndexOf(object list, object value) =>
            ((System.Collections.IList)list).IndexOf(value);

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        internal static void InnerInsert(object list, int index, object value) =>
            ((System.Collections.IList)list).Insert(index, value);

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        internal static object InnerGetItem(object list, int index) =>
            ((System.Collections.IList)list)[index];

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        internal static void InnerSetItem(object list, int index, object value) =>
            ((System.Collections.IList)list)[index] = value;

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining
        )]
        internal static void InnerRemove(object list, object value) =>
            ((System.Collections.IList)list).Remove(value);

        public class ItemEnumerator : System.Collections.IEnumerator
        {
            /// <summary>
            /// Holds the inner list's enumerator. It is set once in the constructor, and every
            /// member of this class delegates to it.
            /// </summary>
            private object innerEnumerator;

            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining
            )]
            public ItemEnumerator(ItemCollection collection)
            {
                TouchEnumerator();
                // The enumerator is taken at construction. Adding or removing items afterwards
                // makes later MoveNext calls throw InvalidOperationException.
                innerEnumerator = GetInnerEnumerator(collection);
            }

            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining
            )]
            public global::Controls.Views.GridCell CurrentItem()
            {
                // Before the first MoveNext, or after MoveNext has returned false, the inner
                // enumerator throws InvalidOperationException.
                return (global::Controls.Views.GridCell)
                    GetCurrentValue(innerEnumerator);
            }

            object System.Collections.IEnumerator.Current
            {
                [System.Runtime.CompilerServices.MethodImpl(
                    System.Runtime.CompilerServices.MethodImplOptions.NoInlining
                )]
                get
                {
                    // Gives the same value as CurrentItem through the untyped interface.
                    return (global::Controls.Views.GridCell)
                        GetCurrentValue(innerEnumerator);
                }
            }

            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining
            )]
            public bool MoveNext()
            {
                // Returns false once every item has been visited. On an empty collection the first
                // call already returns false.
                return InnerMoveNext(innerEnumerator);
            }

            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining
            )]
            public void Reset()
            {
                // Moves back to before the first item, so MoveNext must be called again before the
                // current item is read.
                InnerReset(innerEnumerator);
            }

            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining
            )]
            internal static void TouchEnumerator()
            {
                // Makes the same Initialize call as Touch, once for each enumerator constructed.
                Diagnostics2.Bootstrapper.Initialize();
            }

            /// <summary>
            /// The cast to CollectionBase selects the base GetEnumerator over the inner list.
            /// Calling the typed ItemCollection.GetEnumerator here would build another
            /// ItemEnumerator and recurse without end.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining
            )]
            internal static object GetInnerEnumerator(object collection) =>
                ((System.Collections.CollectionBase)collection).GetEnumerator();

            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining
            )]
            internal static object GetCurrentValue(object enumerator) =>
                ((System.Collections.IEnumerator)enumerator).Current;

            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining
            )]
            internal static bool InnerMoveNext(object enumerator) =>
                ((System.Collections.IEnumerator)enumerator).MoveNext();

            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining
            )]
            internal static void InnerReset(object enumerator) =>
                ((System.Collections.IEnumerator)enumerator).Reset();
        }
    }
}

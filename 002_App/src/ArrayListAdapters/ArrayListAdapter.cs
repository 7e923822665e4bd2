/*
 * Keeps a list of ListItem objects in an ArrayList and exposes it through ICollection and IList,
 * with lookup by position, by name and by short id. CreateItem builds an ItemRecord or ItemDraft
 * according to the ItemFlags given to the constructor and appends it to the list. Name lookups
 * compare with the current culture and ignore case, kana type and width. The non-generic IList
 * members convert incoming objects with `as ListItem`, so a value of another type reaches the list
 * as null.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ArrayListAdapters
{
    internal sealed class ArrayListAdapter :
        ICollection, IList
    {
        /// <summary>
        /// Typed as object and cast to ArrayList at each use; the constructor assigns a new
        /// ArrayList, so those casts hold unless the field is reassigned.
        /// </summary>
        private object items;
        /// <summary>
        /// Set once in the constructor; it decides which item type CreateItem builds.
        /// </summary>
        private ItemFlags itemFlags;

        bool ICollection.IsSynchronized =>
            ((ArrayList)items).IsSynchronized;

        object ICollection.SyncRoot =>
            ((ArrayList)items).SyncRoot;

        /// <summary>
        /// IndexOfName returns -1 for an unknown name, and ArrayList indexing with -1 throws
        /// ArgumentOutOfRangeException, so get and set both throw rather than add; set replaces
        /// only the first match.
        /// </summary>
        public ListItem this[string a]
        {
            get =>
                (ListItem)((ArrayList)items)[IndexOfName(a)];
            set =>
                ((ArrayList)items)[IndexOfName(a)] =
                    value;
        }

        public ListItem this[int a]
        {
            get =>
                (ListItem)((ArrayList)items)[a];
            set =>
                ((ArrayList)items)[a] =
                    value;
        }

        /// <summary>
        /// The setter casts with (ListItem), so a value of another type throws
        /// InvalidCastException, unlike Add and Insert, which store null.
        /// </summary>
        object IList.this[int a]
        {
            get => this[a];
            set => this[a] = (ListItem)value;
        }

        /// <summary>
        /// An int literal such as this[5] binds to the positional indexer, not this one; a short is
        /// needed to look up by id. An unknown id throws as with names.
        /// </summary>
        public ListItem this[short a]
        {
            get =>
                (ListItem)((ArrayList)items)[IndexOfId(a)];
            set =>
                ((ArrayList)items)[IndexOfId(a)] =
                    value;
        }

        public int Count =>
            ((ArrayList)items).Count;

        public bool IsFixedSize =>
            ((ArrayList)items).IsFixedSize;

        public bool IsReadOnly =>
            ((ArrayList)items).IsReadOnly;

        public ArrayListAdapter(
            ItemFlags a)
        {
            Diagnostics2.Bootstrapper.Initialize();
            itemFlags = a;
            items = new ArrayList();
        }

        public void CopyTo(
            Array a, int b) =>
            ((ArrayList)items).CopyTo(a, b);

        IEnumerator IEnumerable.GetEnumerator() =>
            ((ArrayList)items).GetEnumerator();

        public void Clear() =>
            ((ArrayList)items).Clear();

        /// <summary>
        /// A non-ListItem argument becomes null, so the search is then for a null entry.
        /// </summary>
        bool IList.Contains(object a) =>
            ((ArrayList)items).Contains(
                a as ListItem);

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int IndexOfName(
            string a)
        {
            // b tracks the position during the foreach. With names "a", "B", "b" and a = "b", "B"
            // at index 1 matches first under IgnoreCase, so 1 is returned; an empty list returns
            // -1.
            int b = 0;
            foreach (ListItem c in (ArrayList)items)
            {
                if (NamesMatch(c.Name, a))
                    return b;
                b++;
            }
            return -1;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int IndexOfId(
            short a)
        {
            // Returns the position of the first item whose GetId equals a, or -1 if none does.
            int b = 0;
            foreach (ListItem c in (ArrayList)items)
            {
                if (c.GetId() == a)
                    return b;
                b++;
            }
            return -1;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        int IList.IndexOf(object a) =>
            ((ArrayList)items).IndexOf(
                a as ListItem);

        /// <summary>
        /// A non-ListItem b is inserted as null.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void IList.Insert(
            int a, object b) =>
            ((ArrayList)items).Insert(
                a, b as ListItem);

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void IList.Remove(object a) =>
            ((ArrayList)items).Remove(
                a as ListItem);

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void IList.RemoveAt(int a) =>
            ((ArrayList)items).RemoveAt(a);

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ListItem CreateItem(
            short a, string b,
            ItemCategory c, ItemOptions d,
            ItemSource e,
            bool f, bool g, byte h, byte i, short j,
            byte m, byte n)
        {
            var o = 
            itemFlags ;
            // Record and ExtendedRecord both build an ItemRecord, Draft builds an ItemDraft, and
            // the same arguments go to either constructor in the same order; any other flag value
            // throws NotSupportedException.
            switch(o) { 
                case ItemFlags.Record:
                    return AddRecord(new ItemRecord(
                        a, b, c, d, e,
                        f, g, h, i, j, m, n));
                case ItemFlags.Draft:
                    return AddDraft(new ItemDraft(
                        a, b, c, d, e,
                        f, g, h, i, j, m, n));
                case ItemFlags.ExtendedRecord:
                    return AddRecord(new ItemRecord(
                        a, b, c, d, e,
                        f, g, h, i, j, m, n));
                default:
                    throw new NotSupportedException(
                        Localization3.StringTable.GetFormatName(80178));
            }
        }

        /// <summary>
        /// Returns the instance it added, so CreateItem's caller holds the object now stored in the
        /// list.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ItemRecord AddRecord(
            ItemRecord a)
        {
            ((ArrayList)items).Add(a);
            return a;
        }

        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ItemDraft AddDraft(
            ItemDraft a)
        {
            ((ArrayList)items).Add(a);
            return a;
        }

        /// <summary>
        /// Returns the new index from ArrayList.Add; a non-ListItem is still added, as null, and
        /// counted.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        int IList.Add(
            object a) =>
            ((ArrayList)items).Add(a as ListItem);

        /// <summary>
        /// The result follows the current thread's culture: "abc" and "ABC" compare equal, and so
        /// do full-width and half-width forms of the same letters.
        /// </summary>
        [MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool NamesMatch(
            string a, string b) =>
                CultureInfo.CurrentCulture.CompareInfo.Compare(a, b,
                    CompareOptions.IgnoreCase |
                    CompareOptions.IgnoreKanaType |
                    CompareOptions.IgnoreWidth) == 0;
    }
}

using System;
using System.Collections;

namespace App.Sequences
{
    [System.Serializable]
    public class ItemCollection : System.Collections.CollectionBase, System.Collections.IEnumerable
    {
        public ItemCollection()
        {
        }

        public ItemCollection(ByteSegmentNamespace.AsnKeyData[] value)
        {
            // A null array throws here, through AddRange's own check.
            this.AddRange(value);
        }

        public ItemCollection(ItemCollection value)
        {
            // The entries are shared with the source collection, and the source is not changed.
            this.AddCollection(value);
        }

        /// <summary>
        /// AsnKeyData[int] indexer. Provides strong-typed indexer for the collection.
        /// </summary>
        public ByteSegmentNamespace.AsnKeyData this[int index]
        {
            get
            {
                // The cast fails with an InvalidCastException if the inner list holds anything
                // that is not an AsnKeyData.
                return (ByteSegmentNamespace.AsnKeyData)((ArrayList)base.InnerList)[index];
            }
            set
            {
                ((ArrayList)base.InnerList)[index] = value;
            }
        }

        /// <summary>
        /// Add[AsnKeyData] method. Method for adding a new instance of AsnKeyData to the collection.
        /// </summary>
        public int Add4(ByteSegmentNamespace.AsnKeyData value)
        {
            // A null entry is rejected here, but AddRange, AddCollection, Insert3 and the indexer
            // setter add values without this check.
            if (value == null)
            {
                throw new System.ArgumentNullException(Localization3.StringTable.GetFormatName(72424));
            }
            return ((ArrayList)base.InnerList).Add(value);
        }

        /// <summary>
        /// Add[AsnKeyData[]] method. Method for adding a range of AsnKeyData objects 
        /// to the collection.
        /// </summary>
        public void AddRange(ByteSegmentNamespace.AsnKeyData[] value)
        {
            if (value == null)
            {
                throw new System.ArgumentNullException(Localization3.StringTable.GetFormatName(72438));
            }
            // Elements are added one by one in array order and are not checked for null. They are
            // not checked for duplicate hashes either.
            for (int i = 0; (i < value.Length); i = (i + 1))
            {
                ((ArrayList)base.InnerList).Add(value[i]);
            }
        }

        /// <summary>
        /// Add[ItemCollection] method. Method for adding a range of AsnKeyData objects 
        /// to the collection.
        /// </summary>
        public void AddCollection(ItemCollection value)
        {
            if (value == null)
            {
                throw new System.ArgumentNullException(Localization3.StringTable.GetFormatName(72452));
            }
            // The upper bound is read from value.Count on every pass. If a collection is added to
            // itself, the count keeps growing as items are appended and the loop does not end.
            for (int i = 0; (i < value.Count); i = (i + 1))
            {
                ((ArrayList)base.InnerList).Add(value[i]);
            }
        }

        /// <summary>
        /// Contains[AsnKeyData] method. Method to check for the existance of a specific AsnKeyData 
        /// instance in the collection.
        /// </summary>
        public bool Contains(ByteSegmentNamespace.AsnKeyData value)
        {
            // This inherits IndexOf's null check, so a null argument throws instead of returning
            // false.
            return (this.IndexOf(value) != -1);
        }

        /// <summary>
        /// CopyTo[AsnKeyData[]] method. Method for copying the collection to an array.
        /// </summary>
        public void CopyTo3(ByteSegmentNamespace.AsnKeyData[] array, int index)
        {
            ((ArrayList)base.InnerList).CopyTo(array, index);
        }

        public ItemCollection.Enumerator2 GetEnumerator4()
        {
            return new ItemCollection.Enumerator2(this);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // foreach over the IEnumerable interface yields untyped objects from the inner list
            // directly.
            return ((ArrayList)base.InnerList).GetEnumerator();
        }

        /// <summary>
        /// The hash code comes from the inner list object, not from the entries. Two collections
        /// with the same content will usually give different values.
        /// </summary>
        public override int GetHashCode()
        {
            return ((ArrayList)base.InnerList).GetHashCode();
        }

        /// <summary>
        /// IndexOf[AsnKeyData] method. Method to find the index of a specific AsnKeyData 
        /// instance in the collection by its hash.
        /// </summary>
        public int IndexOf(ByteSegmentNamespace.AsnKeyData value)
        {
            // The scan stops at the first entry whose Hash bytes match. If several entries share a
            // hash, the lowest index is returned.
            if (value == null)
            {
                throw new System.ArgumentNullException(Localization3.StringTable.GetFormatName(72466));
            }
            for (int i = 0; (i < ((ArrayList)base.InnerList).Count); i = (i + 1))
            {
                ByteSegmentNamespace.AsnKeyData currVal = ((ByteSegmentNamespace.AsnKeyData)((ArrayList)base.InnerList)[i]);
                // Two entries match when their Hash arrays hold the same bytes, even if they are
                // different objects. So Contains and IndexOf can find an entry that was never
                // added itself.
                if ((this.ArraysEqual(currVal.Hash, value.Hash) == true))
                {
                    return i;
                }
            }
            // -1 means no entry has matching hash bytes, and an empty collection always gives -1.
            return -1;
        }

        /// <summary>
        /// Insert[int, AsnKeyData] method. Method for inserting a AsnKeyData in the collection at a specific index.
        /// </summary>
        public void Insert3(int index, ByteSegmentNamespace.AsnKeyData value)
        {
            ((ArrayList)base.InnerList).Insert(index, value);
        }

        /// <summary>
        /// Remove[AsnKeyData] method. Method to remove an instance of a AsnKeyData from the collection.
        /// </summary>
        public void Remove3(ByteSegmentNamespace.AsnKeyData value)
        {
            ((ArrayList)base.InnerList).Remove(value);
        }

        /// <summary>
        /// ArrayEqual method. Method for check the hash code.
        /// </summary>
        private bool ArraysEqual(byte[] a, byte[] b)
        {
            // Two null hashes count as equal. A null hash never equals a non-null one, even an
            // empty array.
            if (a == null || b == null)
            {
                return (a == null && b == null);
            }
            // Checking the length first keeps the loop below inside the bounds of both arrays. For
            // example, lengths 20 and 32 return false straight away.
            if ((a.Length != b.Length))
            {
                return false;
            }
            for (int i = 0; (i < a.Length); i = (i + 1))
            {
                if ((a[i] != b[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Enumerator[] class. Enumerator of AsnKeyData.
        /// </summary>
        public class Enumerator2 : System.Collections.IEnumerator
        {
            private System.Collections.IEnumerator innerEnumerator;

            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return this.innerEnumerator.Current;
                }
            }

            public Enumerator2(ItemCollection value)
            {
                // Wraps the inner list's enumerator. If the collection changes during enumeration,
                // the next move throws.
                this.innerEnumerator = ((System.Collections.IEnumerable)(value)).GetEnumerator();
            }

            /// <summary>
            /// Call this only after Advance has returned true. Before that, or after the end is
            /// reached, the inner enumerator throws.
            /// </summary>
            public ByteSegmentNamespace.AsnKeyData GetCurrent()
            {
                return ((ByteSegmentNamespace.AsnKeyData)(this.innerEnumerator.Current));
            }

            bool IEnumerator.MoveNext()
            {
                return this.innerEnumerator.MoveNext();
            }

            void IEnumerator.Reset()
            {
                this.innerEnumerator.Reset();
            }

            /// <summary>
            /// MoveNext method. Determine is possible the move to next instance.
            /// </summary>
            public bool Advance()
            {
                return this.innerEnumerator.MoveNext();
            }

            /// <summary>
            /// Method for the reset.
            /// </summary>
            public void Rewind()
            {
                this.innerEnumerator.Reset();
            }
        }
    }
}

/*
 * Holds Encoding2.NamedItem objects in the CollectionBase inner list, reachable by position or by
 * a string key matched against each item's GetOid() value. Key lookups go through IndexOfKey, a
 * linear scan that returns the first match, so several items may share a key and later ones are
 * hidden from the string indexer and RemoveKey. Add3 and both AddRange overloads refuse changes
 * when the readOnly flag is set. ToBytes adds each item's GetNode() result as a child of one
 * Encoding2.ByteBuffer and returns its encoded bytes.
 */
using System;
using System.Collections;

namespace App.Collections
{
    public sealed class NamedItemCollection : CollectionBase, IEnumerable
    {
        private bool readOnly;

        public NamedItemCollection()
        { }

        public Encoding2.NamedItem this[int index]
        {
            get => (Encoding2.NamedItem)this.InnerList[index];
        }

        /// <summary>
        /// Returns null rather than throwing when no item has the key; a null name still throws
        /// through IndexOfKey.
        /// </summary>
        public Encoding2.NamedItem this[string name]
        {
            get
            {
                int index = this.IndexOfKey(name);
                if (index == -1)
                    return null;
                else
                    return (Encoding2.NamedItem)this.InnerList[index];
            }
        }

        public int Add3(Encoding2.NamedItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (this.readOnly)
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            return this.InnerList.Add(item);
        }

        /// <summary>
        /// The readOnly check runs before anything is appended, so a refused call leaves the list
        /// unchanged; items go in array order.
        /// </summary>
        public void AddRange(Encoding2.NamedItem[] items)
        {
            if (items == null)
                throw new ArgumentNullException("items");
            if (readOnly)
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            for (int i = 0; i < items.Length; i++)
                this.InnerList.Add(items[i]);
        }

        /// <summary>
        /// Reads the other collection's InnerList directly, so the same item references are
        /// appended in that collection's order.
        /// </summary>
        public void AddRange(NamedItemCollection items)
        {
            if (items == null)
                throw new ArgumentNullException("items");
            if (readOnly)
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            for (int i = 0; i < items.Count; i++)
                this.InnerList.Add(items.InnerList[i]);
        }

        public bool Contains(Encoding2.NamedItem item)
        {
            return (this.IndexOf(item) != -1);
        }

        public bool ContainsKey(string name)
        {
            return (this.IndexOfKey(name) != -1);
        }

        public void CopyTo2(Encoding2.NamedItem[] items, int index)
        {
            if (items == null)
                throw new ArgumentNullException("items");
            this.InnerList.CopyTo(items, index);
        }

        /// <summary>
        /// Matching uses each stored item's Equals, so the result depends on how
        /// Encoding2.NamedItem defines equality.
        /// </summary>
        public int IndexOf(Encoding2.NamedItem item)
        {
            if (item != null)
            {
                for (int i = 0; i < this.InnerList.Count; i++)
                {
                    Encoding2.NamedItem current;
                    current = (Encoding2.NamedItem)this.InnerList[i];
                    if (current.Equals(item))
                        return i;
                }
                return -1;
            }
            else
                throw new ArgumentNullException("item");
        }
        /// <summary>
        /// String == compares ordinally and case-sensitively; a stored item whose GetOid() returns
        /// null never matches the non-null name.
        /// </summary>
        public int IndexOfKey(string name)
        {
            if (name != null)
            {
                for (int i = 0; i < this.InnerList.Count; i++)
                {
                    Encoding2.NamedItem current;
                    current = (Encoding2.NamedItem)this.InnerList[i];
                    if (current.GetOid() == name)
                        return i;
                }

                return -1;
            }
            else
                throw new ArgumentNullException("name");
        }

        public void Insert2(int index, Encoding2.NamedItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            this.InnerList.Insert(index, item);
        }

        public void Remove(Encoding2.NamedItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            this.InnerList.Remove(item);
        }

        /// <summary>
        /// Removes only the first item with the key; an absent key is ignored without an error.
        /// </summary>
        public void RemoveKey(string name)
        {
            int i;
            if (name == null)
                throw new ArgumentNullException("name");
            i = this.IndexOfKey(name);
            if (i == -1)
                return;
            this.InnerList.RemoveAt(i);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (System.Collections.IEnumerator)this.InnerList.GetEnumerator();
        }

        /// <summary>
        /// Returns null, not an empty array, for an empty collection; otherwise the children are
        /// added in list order, so the encoded output follows the collection's order.
        /// </summary>
        public byte[] ToBytes()
        {
            Encoding2.ByteBuffer buffer;
            int i;
            if (this.InnerList.Count < 1)
                return null;
            buffer = new Encoding2.ByteBuffer((byte)48);
            for (i = 0; i < this.InnerList.Count; i++)
            {
                Encoding2.NamedItem item;
                item = (Encoding2.NamedItem)this.InnerList[i];
                buffer.AddChild(item.GetNode());
            }
            return (byte[])buffer.Encode();
        }
    }
}

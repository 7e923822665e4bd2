/*
 * Keeps FieldBase items in a DictionaryBase keyed by each item's Name, with lookup, replacement
 * and removal by name. ToArray rebuilds a positional array from the slot number each item reports.
 */
using System;
using System.Collections;
using StorageErrors;

namespace ItemStorage
{
    public class NamedItemDictionary : DictionaryBase
    {
        public virtual FieldBase this[string name]
        {
            get { return (FieldBase)Dictionary[name]; }
            set { Dictionary[name] = value; }
        }

        /// <summary>
        /// The key is taken from item.Name. The underlying Hashtable throws ArgumentException if
        /// that name is already present, while the indexer setter replaces the existing entry
        /// instead.
        /// </summary>
        public virtual void Add(FieldBase item)
        {
            Dictionary.Add(item.Name, item);
        }

        public virtual bool Contains(string name)
        {
            return Dictionary.Contains(name);
        }

        public virtual bool ContainsKey(string name)
        {
            return Dictionary.Contains(name);
        }

        public virtual bool ContainsItem(FieldBase item)
        {
            // Matches by reference only, so a distinct object with equal contents counts as
            // absent.
            foreach (FieldBase entry in Dictionary.Values)
                if (ReferenceEquals(entry, item))
                    return true;
            return false;
        }

        public virtual void Remove(string name)
        {
            Dictionary.Remove(name);
        }

        public virtual ICollection Keys
        {
            get { return Dictionary.Keys; }
        }

        public virtual ICollection Values
        {
            get { return Dictionary.Values; }
        }

        /// <summary>
        /// The items' slots must cover 0 to Count-1 exactly. For each index, every value is
        /// scanned. With three items at slots 0, 1 and 5, index 2 finds nothing and
        /// MissingSlotException(2) is thrown.
        /// </summary>
        public FieldBase[] ToArray()
        {
            FieldBase[] items = new FieldBase[Count];
            for (int index = 0; index < items.Length; index++)
            {
                foreach (FieldBase item in Values)
                {
                    if (item.GetSlot() == index)
                    {
                        items[index] = item;
                        break;
                    }
                }
                // Two items sharing a slot always leave some index empty, which ends up here.
                if (items[index] == null)
                    throw new MissingSlotException(index);
            }
            return items;
        }
    }
}

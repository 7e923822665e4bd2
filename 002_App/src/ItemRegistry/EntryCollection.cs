/*
 * Stores registry entries by their id and lets callers enumerate them, look them up and add to
 * them. Clone returns a separate collection holding a clone of every entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ItemRegistry
{
    internal class EntryCollection : IEnumerable<RegistryModels.RegistryEntry>
    {
        private Dictionary<Guid, RegistryModels.RegistryEntry> entries;
        public EntryCollection()
        {
            entries = new Dictionary<Guid, RegistryModels.RegistryEntry>();
        }

        public EntryCollection Clone()
        {
            EntryCollection clone = new EntryCollection();

            // Each entry is cloned and keyed by the clone's id, so the copy gets its own
            // dictionary and its own entry objects.
            clone.entries = entries.Values.Select(e => e.Clone()).ToDictionary(e => e.GetId());
            return clone;
        }
        public IEnumerator<RegistryModels.RegistryEntry> GetEnumerator()
        {
            return entries.Values.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        public bool ContainsKey(Guid id)
        {
            return entries.ContainsKey(id);
        }
        public RegistryModels.RegistryEntry this[Guid id]
        {
            get
            {
                // Throws KeyNotFoundException for an unknown id, so check ContainsKey first.
                return entries[id];
            }
        }
        public void Add(RegistryModels.RegistryEntry entry)
        {
            // Dictionary.Add throws on a duplicate id instead of replacing the entry.
            entries.Add(entry.GetId(), entry);
        }
    }
}

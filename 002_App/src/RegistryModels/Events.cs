/*
 * RegistryEntry holds an id, a group id and an optional owner blob that can be set at most once.
 * ItemCatalog keeps page entries keyed by Key(). It can create an entry from a data block, remove
 * entries by id and return entry values of a given type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GitBlobs;

namespace RegistryModels
{
    internal partial class RegistryEntry
    {
        /// <summary>
        /// Null means the entry has no owner yet; when set, it holds a BlobData and is cast back on
        /// read.
        /// </summary>
        private object owner;
        public RegistryEntry(Guid id, Guid groupId)
        {
            entryId = id;
            entryGroupId = groupId;
        }

        public RegistryEntry(Guid id, Guid groupId, BlobData blob) : this(id, groupId)
        {
            owner = blob;
        }
        /// <summary>
        /// Throws InvalidOperationException when there is no owner, so call HasOwner first.
        /// </summary>
        public BlobData Owner()
        {
            if (owner == null)
                throw new InvalidOperationException();
            return (BlobData)owner;
        }
        public bool HasOwner()
        {
            return owner != null;
        }

        /// <summary>
        /// A null blob is rejected, and any owner already set makes this throw, so the owner never
        /// changes once assigned.
        /// </summary>
        public void SetOwner(BlobData blob)
        {
            if (blob == null)
                throw new ArgumentNullException(nameof(blob));
            if (owner != null)
                throw new InvalidOperationException();

            owner = blob;
        }
        private Guid entryId;
        public Guid GetId()
        {
            return entryId;
        }
        private void SetId(Guid value)
        {
            entryId = value;
        }
        private Guid entryGroupId;
        public Guid GetGroupId()
        {
            return entryGroupId;
        }

        private void SetGroupId(Guid value)
        {
            entryGroupId = value;
        }

        public RegistryEntry Clone()
        {
            // The clone shares the same owner reference rather than a copy, and a null owner stays
            // null.
            return new RegistryEntry(GetId(), GetGroupId(), (BlobData)owner);
        }

    }
}

namespace CatalogStore
{
    public class ItemCatalog : IEnumerable<Caching.Models.PageEntry>
    {
        private readonly Dictionary<Guid, Caching.Models.PageEntry> entries;

        public ItemCatalog()
        {
            entries = new Dictionary<Guid, Caching.Models.PageEntry>();
        }


        public IEnumerator<Caching.Models.PageEntry> GetEnumerator()
        {
            return entries.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(Caching.Models.PageEntry entry)
        {
            // A duplicate key throws ArgumentException.
            entries.Add(entry.Key(), entry);
        }
        public Guid CreateEntry(Identity3.DataBlock block)
        {
            Caching.Models.PageEntry entry = new Caching.Models.PageEntry(block);
            Add(entry);
            return entry.Key();
        }

        public bool RemoveById(Guid id)
        {
            // Returns false when no entry has this id.
            return entries.Remove(id);
        }

        public bool RemoveEntry(Caching.Models.PageEntry entry)
        {
            return RemoveById(entry.Key());
        }


        public IEnumerable<T> FilterItems<T>(Func<T, bool> predicate = null) where T : Common.GuidIdentified<T>
        {
            // Keeps only entries whose Parent equals the shared guid of T, then casts their
            // values; a value that is not a T throws InvalidCastException during enumeration.
            var res = entries.Values.Where(e => e.Parent() == Common.GuidIdentified<T>.SharedGuid).Select(e => e.Value()).Cast<T>();
            // The query is deferred, so it reflects the catalog's contents when the caller
            // enumerates it.
            if (predicate != null) res = res.Where(predicate);
            return res;
        }

    }
}

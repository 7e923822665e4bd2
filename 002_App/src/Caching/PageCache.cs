using System;
using System.Collections.Generic;
using System.Linq;
using CatalogStore;
using Caching.Models;
using DocumentTracking;
using GitBlobs;
using ItemRegistry;
using Registry;
using RegistryModels;

namespace Caching
{
    /// <summary>
    /// A project's working copy: the files of one commit, each the blob of one catalog entry,
    /// named "type guid.entry key" and written by the serializer registered for its type. A
    /// session reads the blobs into a catalog, in the order given; completing it writes the
    /// catalog back. A commit's files come back in name order, so by type guid: a dump's entry
    /// before the diffs over it, which the entity collection reads in that order.
    /// </summary>
    public class PageCache
    {
        readonly TypeRegistry registry;
        EntryCollection entries = new EntryCollection();

        public PageCache(TypeRegistry registry)
        {
            this.registry = registry;
        }

        public PageCache(TypeRegistry registry, IDictionary<string, BlobData> data) : this(registry)
        {
            foreach (var file in data)
            {
                var name = file.Key.Split('.');
                entries.Add(new RegistryEntry(Guid.Parse(name[1]), Guid.Parse(name[0]), file.Value));
            }
        }

        public Dictionary<string, BlobData> AsDictionary()
        {
            return entries.ToDictionary(e => e.GetGroupId() + "." + e.GetId(), e => e.Owner());
        }

        /// <summary>
        /// A new session over a catalog read from the working copy's blobs; its Complete stores
        /// that catalog back.
        /// </summary>
        public DocumentHost GetSession()
        {
            var catalog = new ItemCatalog();
            foreach (var entry in entries)
                using (var stream = entry.Owner().OpenStream())
                    catalog.Add(new PageEntry(entry.GetId(), (Identity3.DataBlock)registry.GetRegistered(entry.GetGroupId()).Deserialize(stream)));

            var session = new DocumentHost(catalog);
            session.Finished += (sender, e) => Store(catalog);
            return session;
        }

        /// <summary>
        /// Runs the edit on a session's catalog and stores the result.
        /// </summary>
        public void Execute(Action<ItemCatalog> edit)
        {
            var session = GetSession();
            edit(session.Document);
            session.Complete();
        }

        void Store(ItemCatalog catalog)
        {
            var stored = new EntryCollection();
            foreach (var page in catalog)
            {
                var serializer = registry.GetRegistered(page.Parent());
                var blob = BlobData.FromWriter(s => serializer.Serialize(s, page.Value()));
                // An entry whose bytes did not change keeps its blob, which earlier revisions
                // share.
                if (entries.ContainsKey(page.Key()) && entries[page.Key()].Owner().ContentEquals(blob))
                    blob = entries[page.Key()].Owner();
                stored.Add(new RegistryEntry(page.Key(), page.Parent(), blob));
            }
            entries = stored;
        }
    }
}

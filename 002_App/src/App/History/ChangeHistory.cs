/*
 * Keeps a linear history of recorded changes with a cursor, each entry pairing a description and a
 * fresh id with a revision map of string keys to BlobData. Record drops any entries after the
 * cursor, appends the new one, advances the cursor and raises Changed. Previous and Next move the
 * cursor and return the revision that becomes current. Current reads the entry just before the
 * cursor.
 */
using System;
using System.Collections.Generic;
using RevisionSnapshots;
using GitBlobs;
using Models3;

namespace App.History
{
    public class ChangeHistory : IEnumerable<ChangeEntry>
    {
        private readonly List<ChangeEntry> entries;
        /// <summary>
        /// Number of entries up to and including the current one, so 0 means nothing recorded and
        /// the current index is position - 1.
        /// </summary>
        private int position;
        private EventHandler changedHandlers;

        public event EventHandler Changed
        {
            add { this.changedHandlers += value; }
            remove { this.changedHandlers -= value; }
        }

        public ChangeHistory()
        {
            // The no-op handler keeps the delegate non-null before anyone subscribes.
            this.changedHandlers = (s, e) => { };
            entries = new List<ChangeEntry>();
        }

        public void Record(string description, RevisionMap revision)
        {
            // With 5 entries and position 3 after two Previous calls, count is 2, so indices 3 and
            // 4 are discarded and the new entry becomes index 3 with position 4.
            var count = (entries.Count - this.position);
            var nothingToDrop = (count <= 0);
            if (!nothingToDrop)
            {
                entries.RemoveRange(this.position, count);
            }
            entries.Add(new ChangeEntry(description, revision));
            this.position++;
            this.changedHandlers?.Invoke(this, null);
        }

        /// <summary>
        /// True when an entry comes before the current one, which Previous then makes current.
        /// </summary>
        public bool HasPrevious { get { return (this.position > 1); } }
        public bool HasNext { get { return (this.position < this.entries.Count); } }

        public RevisionMap Previous()
        {
            // Decrements first, then indexes one lower: position 3 becomes 2 and index 1 is
            // returned; check HasPrevious, since at position 1 the index is -1 and throws.
            return this.entries[--this.position - 1].GetRevision;
        }

        public RevisionMap Next()
        {
            // Returns the entry at the old position, which becomes current: position 2 returns
            // index 2 and leaves position 3.
            return this.entries[this.position++].GetRevision;
        }

        /// <summary>
        /// Throws before anything is recorded, because position 0 gives index -1.
        /// </summary>
        public RevisionMap Current { get { return this.entries[this.position - 1].GetRevision; } }

        public IEnumerator<ChangeEntry> GetEnumerator()
        {
            return this.entries.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}

namespace Models3
{
    public class ChangeEntry
    {
        private string description;
        private Guid id;
        private RevisionMap revision;

        public string Description
        {
            get {
                return this.description;
            }
            private set {
                this.description = value;
            }
        }
        public Guid GetId { get { return id; } private set { id = value; } }
        public RevisionMap GetRevision { get { return revision; } private set { revision = value; } }

        public ChangeEntry(string description, RevisionMap revision)
        {
            this.Description = description;
            // A new Guid per entry keeps entries with identical descriptions distinct.
            this.GetId = Guid.NewGuid();
            this.GetRevision = revision;
        }
    }
}

namespace RevisionSnapshots
{
    public class RevisionMap
    {
        private Dictionary<string, BlobData> map;

        public RevisionMap(Dictionary<string, BlobData> revision)
        {
            this.GetMap = revision;
        }
        /// <summary>
        /// Stores the caller's dictionary reference, so later changes to that dictionary show
        /// through this revision.
        /// </summary>
        public Dictionary<string, BlobData> GetMap { get { return map; } private set { map = value; } }
    }
}

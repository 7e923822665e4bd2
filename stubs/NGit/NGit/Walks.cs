// A stand-in for the NGit library over the git command: walking a commit's history and the
// entries of one tree level.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace NGit.Revwalk
{
    public sealed class RevCommit
    {
        readonly Repository repository;
        string raw;

        internal RevCommit(Repository repository, ObjectId id, string raw)
        {
            this.repository = repository;
            Id = id;
            this.raw = raw;
        }

        public ObjectId Id { get; }

        /// <summary>
        /// The commit object as git stores it, read on first use.
        /// </summary>
        internal string Raw
        {
            get
            {
                if (raw == null)
                    raw = RevWalk.ReadCommit(repository, Id);
                return raw;
            }
        }

        public string GetFullMessage()
        {
            var start = Raw.IndexOf("\n\n");
            return start < 0 ? "" : Raw.Substring(start + 2);
        }
    }

    public sealed class RevTree
    {
        internal readonly ObjectId Id;

        internal RevTree(ObjectId id)
        {
            Id = id;
        }
    }

    /// <summary>
    /// Enumerates the history from the marked commits, newest first (git rev-list's order).
    /// </summary>
    public sealed class RevWalk : IEnumerable<RevCommit>
    {
        readonly Repository repository;
        readonly List<RevCommit> starts = new List<RevCommit>();

        public RevWalk(Repository repository)
        {
            this.repository = repository;
        }

        internal static string ReadCommit(Repository repository, ObjectId id)
        {
            var result = GitProcess.TryRun(repository.GitDir, null, null, "cat-file", "commit", id.Name);
            if (result.ExitCode != 0)
                throw new IOException("missing commit " + id.Name);
            return result.Text;
        }

        public RevCommit ParseCommit(ObjectId id)
        {
            return new RevCommit(repository, id, ReadCommit(repository, id));
        }

        public RevTree ParseTree(RevCommit commit)
        {
            var line = commit.Raw.Split('\n').First(l => l.StartsWith("tree "));
            return new RevTree(new ObjectId(line.Substring(5)));
        }

        public void MarkStart(RevCommit commit)
        {
            starts.Add(commit);
        }

        public IEnumerator<RevCommit> GetEnumerator()
        {
            if (starts.Count == 0)
                yield break;
            var args = new List<string> { "rev-list" };
            args.AddRange(starts.Select(s => s.Id.Name));
            foreach (var line in GitProcess.Run(repository.GitDir, null, args.ToArray()).Lines)
                yield return new RevCommit(repository, new ObjectId(line), null);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

namespace NGit.Treewalk
{
    using NGit.Revwalk;

    /// <summary>
    /// Visits the entries of the added tree, one level only (ls-tree without -r).
    /// </summary>
    public sealed class TreeWalk
    {
        readonly Repository repository;
        readonly List<KeyValuePair<string, ObjectId>> entries = new List<KeyValuePair<string, ObjectId>>();
        int position = -1;

        public TreeWalk(Repository repository)
        {
            this.repository = repository;
            ObjectReader = new ObjectReader(repository);
        }

        public ObjectReader ObjectReader { get; }

        public void AddTree(RevTree tree)
        {
            // -z: "mode type id<TAB>name" entries ended by NUL, names unquoted.
            var text = Encoding.UTF8.GetString(GitProcess.Run(repository.GitDir, null, "ls-tree", "-z", tree.Id.Name).Output);
            foreach (var entry in text.Split(new[] { '\0' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                var tab = entry.IndexOf('\t');
                var fields = entry.Substring(0, tab).Split(' ');
                entries.Add(new KeyValuePair<string, ObjectId>(entry.Substring(tab + 1), new ObjectId(fields[2])));
            }
        }

        public bool Next()
        {
            position++;
            return position < entries.Count;
        }

        public string PathString => entries[position].Key;

        /// <summary>
        /// The current entry's object in the nth added tree; this stand-in walks one tree.
        /// </summary>
        public ObjectId GetObjectId(int nth)
        {
            return entries[position].Value;
        }
    }
}

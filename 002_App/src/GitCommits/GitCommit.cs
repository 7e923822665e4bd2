/*
 * Moves file contents between git objects and maps of path to BlobData. ReadFiles turns a commit's
 * tree into such a map. WriteCommit does the reverse: it inserts the blobs, then one tree, then a
 * commit, and flushes. CreateCommit wraps the new id as a parsed commit. Equality and hashing go
 * by commit id.
 */
using GitRefs;
using NGit;
using NGit.Revwalk;
using NGit.Treewalk;
using System.Collections.Generic;
using System.Linq;
using GitMirror;
using GitBlobs;

namespace GitCommits
{
    public class GitCommit
    {
        readonly GitRepository repo;
        readonly RevCommit commit;

        public string Description { get { return commit.GetFullMessage(); } }

        internal GitCommit(GitRepository repo, RevCommit commit)
        {
            this.repo = repo;
            this.commit = commit;
        }

        public Dictionary<string, BlobData> ReadFiles()
        {
            var pack = new Dictionary<string, BlobData>();

            // ParseTree resolves the commit to its root tree; the walk is not set to recursive, so
            // each key is the path of an entry at the top level.
            var tree = new RevWalk(repo.repository).ParseTree(commit);

            var tw = new TreeWalk(repo.repository);
            tw.AddTree(tree);

            while (tw.Next())
            {
                var objectLoader = tw.ObjectReader.Open(tw.GetObjectId(0));

                var bin = objectLoader.GetBytes();

                pack.Add(tw.PathString, new BlobData(bin));
            }

            return pack;
        }

        internal ObjectId GetId() { return commit.Id; }

        internal static ObjectId WriteCommit(Repository repo, string commitMessage, Dictionary<string, BlobData> data, ObjectId parentCommit)
        {
            var insert = repo.NewObjectInserter();
            var treeFormatter = new TreeFormatter();

            foreach (var f in data)
            {
                // Every value becomes a regular-file blob, and its tree entry points to it by id
                // under the dictionary key.
                var blob = insert.Insert(NGit.Constants.OBJ_BLOB, f.Value.GetBytes());
                treeFormatter.Append(f.Key, FileMode.REGULAR_FILE, blob);
            }

            var tree = treeFormatter.InsertTo(insert);

            var signature = new PersonIdent("telvalin", "initial commit");

            var commit = new CommitBuilder
            {
                Committer = signature,
                Author = signature,
                Message = commitMessage,
                TreeId = tree
            };

            // With a null parent the result is a root commit with no parents.
            if (null != parentCommit)
                commit.SetParentId(parentCommit);

            var commitId = insert.Insert(commit);

            // Flush writes the inserted objects out, so the returned id can then be parsed by a
            // new RevWalk.
            insert.Flush();

            return commitId;
        }

        internal static GitCommit CreateCommit(GitRepository repo, string commitMessage, Dictionary<string, BlobData> data, GitCommit parentCommit)
        {
            return new GitCommit(repo, new RevWalk(repo.repository).ParseCommit(WriteCommit(repo.repository, commitMessage, data, parentCommit.GetId())));
        }

        protected bool IdEquals(GitCommit other)
        {
            return other.GetId().Equals(this.GetId());
        }

        public override bool Equals(object obj)
        {
            if (null == obj) return false;
            if (object.ReferenceEquals(obj, this)) return true;
            // Types must match exactly, so a subclass instance never equals a plain GitCommit;
            // past that, equality is by commit id, which matches GetHashCode.
            if (obj.GetType() != this.GetType()) return false;

            return this.IdEquals(obj as GitCommit);
        }

        public override int GetHashCode()
        {
            return GetId().GetHashCode();
        }
    }
}

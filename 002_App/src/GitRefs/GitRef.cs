/*
 * Represents a branch ref and drives history, commits and ref moves through the shared
 * GitRepository. CommitHistory walks back from the ref's current tip, and ResetTo, Commit and
 * CreateBranch each start from the first commit it yields.
 */
using GitBlobs;
using GitCommits;
using GitMirror;
using Localization3;
using System.Collections.Generic;
using System.Linq;

namespace GitRefs
{
    public class GitRef
    {
        /// <summary>
        /// Strips a fixed prefix from the full ref name. GetRefName returns the full form, which
        /// the ref lookups below need. The prefix is a setting (BranchRefPrefix).
        /// </summary>
        public string Name { get { return name.Replace(System.Configuration.ConfigurationManager.AppSettings["BranchRefPrefix"], ""); } }

        readonly GitRepository repo;
        readonly string name;

        internal GitRef(GitRepository repo, string b)
        {
            this.repo = repo;
            this.name = b;
        }

        public string GetRefName() { return name; }

        public IEnumerable<GitCommit> CommitHistory()
        {
            var rw = new NGit.Revwalk.RevWalk(repo.repository);
            rw.MarkStart(rw.ParseCommit(repo.repository.GetRef(name).GetObjectId()));

            // The walk is enumerated lazily, starting at the tip, so First yields the commit the
            // ref points to now.
            return rw.Select(k => new GitCommit(repo, k));
        }

        public void ResetTo(GitRef mergeBranch)
        {
            // Passes this ref's short Name, and the target is the other ref's current tip.
            repo.ForceUpdateBranch(Name, mergeBranch.CommitHistory().First());
        }

        public GitCommit Commit(string message, Dictionary<string, BlobData> data)
        {
            // The new commit takes the current tip as its parent; then the ref, under its full
            // name, is moved to the new commit.
            var newCommit = GitCommit.CreateCommit(repo, message, data, CommitHistory().FirstOrDefault());

            var refUpdate = repo.repository.UpdateRef(name);

            refUpdate.SetNewObjectId(newCommit.GetId());

            refUpdate.Update();

            return newCommit;
        }

        public void Delete()
        {
            NGit.RefUpdate refUpdate;

            refUpdate = repo.repository.UpdateRef(name);

            refUpdate.SetRefLogMessage("branch deleted", false);
            refUpdate.SetForceUpdate(true);
            refUpdate.Delete();

            // After the delete, the branch list is read again, and an exception is thrown if the
            // full name still appears in it.
            if (repo.GetBranches().Any(a => a.GetRefName() == name))
                throw new System.Exception(" has unmerged branches");
        }

        public System.Threading.Tasks.Task PushAsync(string path)
        {
            return repo.PushBranchAsync(path, this);
        }

        public GitRef CreateBranch(string name)
        {
            return repo.UpdateBranch(name, CommitHistory().First());
        }
    }
}

// A stand-in for the NGit library over the git command: a repository on disk, its refs and
// the updates of a ref. Each call runs git on the repository's folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NGit
{
    public sealed class ObjectId
    {
        internal readonly string Name;

        internal ObjectId(string name)
        {
            Name = name.Trim();
        }

        public override bool Equals(object obj)
        {
            return obj is ObjectId other && other.Name == Name;
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public sealed class Ref
    {
        readonly string name;
        readonly ObjectId id;

        internal Ref(string name, ObjectId id)
        {
            this.name = name;
            this.id = id;
        }

        public string GetName()
        {
            return name;
        }

        public ObjectId GetObjectId()
        {
            return id;
        }

        /// <summary>
        /// Reads "id name" lines (for-each-ref) or "id\tname" lines (ls-remote); peeled tag lines
        /// ("^{}") are not refs of their own.
        /// </summary>
        internal static List<Ref> Parse(GitResult result)
        {
            return result.Lines.Select(l => l.Split(new[] { ' ', '\t' }, 2))
                .Where(p => p.Length == 2 && !p[1].EndsWith("^{}"))
                .Select(p => new Ref(p[1].Trim(), new ObjectId(p[0]))).ToList();
        }
    }

    public abstract class Repository
    {
        internal readonly string GitDir;

        protected Repository(string gitDir)
        {
            GitDir = gitDir;
            ObjectDatabase = new ObjectDatabase(gitDir);
        }

        public ObjectDatabase ObjectDatabase { get; }

        /// <summary>
        /// Makes a new repository in the folder; HEAD names refs/heads/master, as in JGit.
        /// </summary>
        public void Create(bool bare)
        {
            var args = new List<string> { "-c", "init.defaultBranch=master", "init", "--quiet" };
            if (bare)
                args.Add("--bare");
            args.Add(GitDir);
            GitProcess.Run(null, null, args.ToArray());
        }

        public RefUpdate UpdateRef(string name)
        {
            return new RefUpdate(this, name);
        }

        public IDictionary<string, Ref> GetAllRefs()
        {
            return Ref.Parse(GitProcess.Run(GitDir, null, "for-each-ref", "--format=%(objectname) %(refname)"))
                .ToDictionary(r => r.GetName());
        }

        /// <summary>
        /// The ref of that full name, or null when the repository has none.
        /// </summary>
        public Ref GetRef(string name)
        {
            var result = GitProcess.TryRun(GitDir, null, null, "rev-parse", "--verify", "--quiet", name + "^{commit}");
            return result.ExitCode == 0 ? new Ref(name, new ObjectId(result.Text)) : null;
        }

        public ObjectInserter NewObjectInserter()
        {
            return new ObjectInserter(this);
        }

        /// <summary>
        /// Nothing is held open between calls.
        /// </summary>
        public void Close()
        {
        }
    }

    public sealed class ObjectDatabase
    {
        readonly string gitDir;

        internal ObjectDatabase(string gitDir)
        {
            this.gitDir = gitDir;
        }

        public bool Exists()
        {
            return Directory.Exists(Path.Combine(gitDir, "objects"));
        }
    }

    /// <summary>
    /// Moves one ref. Update refuses a move that is not a fast-forward unless SetForceUpdate(true)
    /// was called; ForceUpdate always moves it. As in JGit, a refused update throws nothing: the
    /// ref stays where it was.
    /// </summary>
    public sealed class RefUpdate
    {
        readonly Repository repository;
        readonly string name;
        ObjectId newId;
        string message = "";
        bool force;

        internal RefUpdate(Repository repository, string name)
        {
            this.repository = repository;
            this.name = name;
        }

        public void SetNewObjectId(ObjectId id)
        {
            newId = id;
        }

        public void SetRefLogMessage(string msg, bool appendStatus)
        {
            message = msg ?? "";
        }

        public void SetForceUpdate(bool b)
        {
            force = b;
        }

        public void Update()
        {
            if (force)
            {
                ForceUpdate();
                return;
            }
            var old = repository.GetRef(name);
            if (old != null && GitProcess.TryRun(repository.GitDir, null, null, "merge-base", "--is-ancestor", old.GetObjectId().Name, newId.Name).ExitCode != 0)
                return;
            // The old value makes the move atomic; an empty one means the ref must not exist yet.
            UpdateRef(name, newId.Name, old != null ? old.GetObjectId().Name : "");
        }

        public void ForceUpdate()
        {
            UpdateRef(name, newId.Name);
        }

        public void Delete()
        {
            UpdateRef("-d", name);
        }

        void UpdateRef(params string[] args)
        {
            var all = new List<string> { "update-ref" };
            if (message.Length != 0)
                all.AddRange(new[] { "-m", message });
            all.AddRange(args);
            GitProcess.Run(repository.GitDir, null, all.ToArray());
        }
    }
}

namespace NGit.Storage.File
{
    public sealed class FileRepository : Repository
    {
        internal FileRepository(string gitDir) : base(gitDir)
        {
        }
    }

    public sealed class FileRepositoryBuilder
    {
        Sharpen.FilePath gitDir;
        bool mustExist;

        /// <summary>
        /// Every repository of this stand-in is bare: there is no work tree to set up.
        /// </summary>
        public FileRepositoryBuilder SetBare()
        {
            return this;
        }

        public FileRepositoryBuilder SetGitDir(Sharpen.FilePath dir)
        {
            gitDir = dir;
            return this;
        }

        public FileRepositoryBuilder SetMustExist(bool b)
        {
            mustExist = b;
            return this;
        }

        public FileRepositoryBuilder Setup()
        {
            if (gitDir == null)
                throw new ArgumentException("no git directory set");
            return this;
        }

        /// <summary>
        /// With SetMustExist(true), a folder that holds no repository is refused.
        /// </summary>
        public FileRepository Build()
        {
            var path = Path.GetFullPath(gitDir.GetPath());
            if (mustExist && !Directory.Exists(Path.Combine(path, "objects")))
                throw new IOException("repository not found: " + path);
            return new FileRepository(path);
        }
    }
}

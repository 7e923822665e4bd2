// A stand-in for the NGit library over the git command: listing, fetching from and pushing to a
// remote (a URL or a folder), with a credentials provider asked when the remote wants a password.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NGit.Transport
{
    public sealed class URIish
    {
        readonly string uri;

        public URIish(string uri)
        {
            this.uri = uri;
        }

        public override string ToString()
        {
            return uri;
        }
    }

    public sealed class RefSpec
    {
        readonly string spec;

        public RefSpec(string spec)
        {
            this.spec = spec;
        }

        public override string ToString()
        {
            return spec;
        }
    }

    public abstract class CredentialItem
    {
        public sealed class Username : CredentialItem
        {
            internal string Value;

            public void SetValue(string value)
            {
                Value = value;
            }
        }

        public sealed class Password : CredentialItem
        {
            internal char[] Value;

            public void SetValue(char[] value)
            {
                Value = value;
            }
        }
    }

    public abstract class CredentialsProvider
    {
        public abstract bool IsInteractive();

        public abstract bool Supports(params CredentialItem[] items);

        public abstract bool Get(URIish uri, params CredentialItem[] items);
    }
}

namespace NGit.Api
{
    using NGit.Transport;

    public sealed class Git
    {
        readonly Repository repository;

        public Git(Repository repository)
        {
            this.repository = repository;
        }

        public FetchCommand Fetch()
        {
            return new FetchCommand(repository);
        }

        public PushCommand Push()
        {
            return new PushCommand(repository);
        }

        public LsRemoteCommand LsRemote()
        {
            return new LsRemoteCommand(repository);
        }
    }

    /// <summary>
    /// Runs one git command against a remote. When git fails because the remote wants a user name
    /// and password, the credentials provider (if any) is asked for them, as JGit asks it only when
    /// the remote challenges, and the command is run once more with its answers.
    /// </summary>
    public abstract class TransportCommand
    {
        protected readonly Repository repository;
        protected string remote;
        CredentialsProvider credentials;

        internal TransportCommand(Repository repository)
        {
            this.repository = repository;
        }

        internal void SetRemoteUri(string uri)
        {
            remote = uri;
        }

        internal void SetCredentials(CredentialsProvider provider)
        {
            credentials = provider;
        }

        internal GitResult RunAgainstRemote(params string[] args)
        {
            return RunAgainstRemote(false, args);
        }

        /// <summary>
        /// With refsReported, a run whose output reports the refs (push --porcelain: "To url" and
        /// one line per ref) reached the remote: refused refs are not an error, as in JGit.
        /// </summary>
        internal GitResult RunAgainstRemote(bool refsReported, params string[] args)
        {
            var result = GitProcess.TryRun(repository.GitDir, null, null, args);
            if (result.ExitCode != 0 && credentials != null && result.Error.Contains("Username"))
            {
                var user = new CredentialItem.Username();
                var password = new CredentialItem.Password();
                if (credentials.Supports(user, password) && credentials.Get(new URIish(remote), user, password))
                {
                    // git reads the answers from a one-line credential helper that prints them
                    // from its environment.
                    var env = new Dictionary<string, string>
                    {
                        ["NGIT_USERNAME"] = user.Value ?? "",
                        ["NGIT_PASSWORD"] = new string(password.Value ?? new char[0]),
                    };
                    var withHelper = new List<string> { "-c", "credential.helper=", "-c", "credential.helper=!f() { echo username=$NGIT_USERNAME; echo password=$NGIT_PASSWORD; }; f" };
                    withHelper.AddRange(args);
                    result = GitProcess.TryRun(repository.GitDir, null, env, withHelper.ToArray());
                }
            }
            if (result.ExitCode != 0 && !(refsReported && result.Lines.Any(l => l.StartsWith("To "))))
                throw new System.IO.IOException("git " + args[0] + " " + remote + ": " + result.Error.Trim());
            return result;
        }

        internal List<Ref> ListRemote()
        {
            return Ref.Parse(RunAgainstRemote("ls-remote", remote));
        }
    }

    public sealed class LsRemoteCommand : TransportCommand
    {
        internal LsRemoteCommand(Repository repository) : base(repository)
        {
        }

        public LsRemoteCommand SetRemote(string uri)
        {
            SetRemoteUri(uri);
            return this;
        }

        public LsRemoteCommand SetCredentialsProvider(CredentialsProvider provider)
        {
            SetCredentials(provider);
            return this;
        }

        public ICollection<Ref> Call()
        {
            return ListRemote();
        }
    }

    public sealed class FetchResult
    {
        readonly ICollection<Ref> advertisedRefs;

        internal FetchResult(ICollection<Ref> advertisedRefs)
        {
            this.advertisedRefs = advertisedRefs;
        }

        public ICollection<Ref> GetAdvertisedRefs()
        {
            return advertisedRefs;
        }
    }

    /// <summary>
    /// Fetches the objects the refspecs name. A refspec without a destination updates no local
    /// ref, as in JGit; the result holds every ref the remote advertised.
    /// </summary>
    public sealed class FetchCommand : TransportCommand
    {
        readonly List<RefSpec> refSpecs = new List<RefSpec>();

        internal FetchCommand(Repository repository) : base(repository)
        {
        }

        public FetchCommand SetRemote(string uri)
        {
            SetRemoteUri(uri);
            return this;
        }

        public FetchCommand SetRefSpecs(IList<RefSpec> specs)
        {
            refSpecs.Clear();
            refSpecs.AddRange(specs);
            return this;
        }

        public FetchCommand SetCredentialsProvider(CredentialsProvider provider)
        {
            SetCredentials(provider);
            return this;
        }

        public FetchResult Call()
        {
            var advertised = ListRemote();
            if (refSpecs.Count != 0)
            {
                var args = new List<string> { "fetch", "--quiet", "--no-tags", remote };
                args.AddRange(refSpecs.Select(s => s.ToString()));
                RunAgainstRemote(args.ToArray());
            }
            return new FetchResult(advertised);
        }
    }

    /// <summary>
    /// Pushes the refspecs (or every branch, with SetPushAll). A push that cannot reach the remote
    /// throws; refs the remote refuses (deleting its current branch, say) are left as they were.
    /// </summary>
    public sealed class PushCommand : TransportCommand
    {
        readonly List<RefSpec> refSpecs = new List<RefSpec>();
        bool force;

        internal PushCommand(Repository repository) : base(repository)
        {
        }

        public PushCommand SetRemote(string uri)
        {
            SetRemoteUri(uri);
            return this;
        }

        public PushCommand SetForce(bool b)
        {
            force = b;
            return this;
        }

        public PushCommand SetPushAll()
        {
            refSpecs.Add(new RefSpec("refs/heads/*:refs/heads/*"));
            return this;
        }

        public PushCommand SetRefSpecs(params RefSpec[] specs)
        {
            return SetRefSpecs((IList<RefSpec>)specs);
        }

        public PushCommand SetRefSpecs(IList<RefSpec> specs)
        {
            refSpecs.Clear();
            refSpecs.AddRange(specs);
            return this;
        }

        public void Call()
        {
            var args = new List<string> { "push", "--porcelain" };
            if (force)
                args.Add("--force");
            args.Add(remote);
            args.AddRange(refSpecs.Select(s => s.ToString()));
            RunAgainstRemote(true, args.ToArray());
        }
    }
}

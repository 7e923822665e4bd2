// A stand-in for the NGit library over the git command: writing blobs, flat trees and commits
// into a repository, and reading an object's bytes back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace NGit
{
    public static class Constants
    {
        public const int OBJ_COMMIT = 1;
        public const int OBJ_BLOB = 3;

        internal static string TypeName(int type)
        {
            switch (type)
            {
                case OBJ_COMMIT: return "commit";
                case OBJ_BLOB: return "blob";
                default: throw new ArgumentException("unknown object type " + type);
            }
        }
    }

    public sealed class FileMode
    {
        public static readonly FileMode REGULAR_FILE = new FileMode("100644", "blob");

        internal readonly string Octal;
        internal readonly string Type;

        FileMode(string octal, string type)
        {
            Octal = octal;
            Type = type;
        }
    }

    public sealed class PersonIdent
    {
        readonly string name;
        readonly string email;
        readonly DateTimeOffset when;

        public PersonIdent(string name, string email)
        {
            this.name = name;
            this.email = email;
            when = DateTimeOffset.Now;
        }

        /// <summary>
        /// The form a commit stores: "name &lt;email&gt; seconds +hhmm".
        /// </summary>
        internal string ToExternalString()
        {
            var offset = when.Offset;
            var sign = offset < TimeSpan.Zero ? "-" : "+";
            offset = offset.Duration();
            return string.Format("{0} <{1}> {2} {3}{4:00}{5:00}", name, email, when.ToUnixTimeSeconds(), sign, offset.Hours, offset.Minutes);
        }
    }

    public sealed class CommitBuilder
    {
        readonly List<ObjectId> parents = new List<ObjectId>();

        public PersonIdent Author { get; set; }
        public PersonIdent Committer { get; set; }
        public string Message { get; set; }
        public ObjectId TreeId { get; set; }

        public void SetParentId(ObjectId id)
        {
            parents.Clear();
            parents.Add(id);
        }

        /// <summary>
        /// The raw commit object, laid out as JGit writes it: the message follows as given.
        /// </summary>
        internal byte[] Build()
        {
            var text = new StringBuilder();
            text.Append("tree ").Append(TreeId.Name).Append('\n');
            foreach (var parent in parents)
                text.Append("parent ").Append(parent.Name).Append('\n');
            text.Append("author ").Append(Author.ToExternalString()).Append('\n');
            text.Append("committer ").Append(Committer.ToExternalString()).Append('\n');
            text.Append('\n').Append(Message);
            return Encoding.UTF8.GetBytes(text.ToString());
        }
    }

    /// <summary>
    /// Writes objects into the repository. git stores each object as it is inserted, so Flush has
    /// nothing left to write.
    /// </summary>
    public sealed class ObjectInserter
    {
        internal readonly Repository Repository;

        internal ObjectInserter(Repository repository)
        {
            Repository = repository;
        }

        public ObjectId Insert(int type, byte[] data)
        {
            return new ObjectId(GitProcess.Run(Repository.GitDir, data, "hash-object", "-w", "--stdin", "-t", Constants.TypeName(type)).Text);
        }

        public ObjectId Insert(CommitBuilder commit)
        {
            return Insert(Constants.OBJ_COMMIT, commit.Build());
        }

        public void Flush()
        {
        }
    }

    /// <summary>
    /// One tree level: entries with their names, modes and objects.
    /// </summary>
    public sealed class TreeFormatter
    {
        readonly StringBuilder entries = new StringBuilder();

        public void Append(string name, FileMode mode, ObjectId id)
        {
            entries.Append(mode.Octal).Append(' ').Append(mode.Type).Append(' ').Append(id.Name).Append('\t').Append(name).Append('\n');
        }

        public ObjectId InsertTo(ObjectInserter inserter)
        {
            return new ObjectId(GitProcess.Run(inserter.Repository.GitDir, Encoding.UTF8.GetBytes(entries.ToString()), "mktree").Text);
        }
    }

    public sealed class ObjectReader
    {
        readonly Repository repository;

        internal ObjectReader(Repository repository)
        {
            this.repository = repository;
        }

        public ObjectLoader Open(ObjectId id)
        {
            return new ObjectLoader(repository, id);
        }
    }

    public sealed class ObjectLoader
    {
        readonly Repository repository;
        readonly ObjectId id;

        internal ObjectLoader(Repository repository, ObjectId id)
        {
            this.repository = repository;
            this.id = id;
        }

        /// <summary>
        /// The object's raw content, whatever its type: cat-file --batch prints a header line
        /// "id type size" and then exactly size bytes.
        /// </summary>
        public byte[] GetBytes()
        {
            var output = GitProcess.Run(repository.GitDir, Encoding.ASCII.GetBytes(id.Name + "\n"), "cat-file", "--batch").Output;
            var headerEnd = Array.IndexOf(output, (byte)'\n');
            var header = Encoding.ASCII.GetString(output, 0, headerEnd).Split(' ');
            if (header.Length != 3)
                throw new IOException("missing object " + id.Name);
            var size = int.Parse(header[2]);
            return output.Skip(headerEnd + 1).Take(size).ToArray();
        }
    }
}

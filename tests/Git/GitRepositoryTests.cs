using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GitBlobs;
using GitMirror;
using GitRefs;
using Tests.HttpApi;
using Xunit;

namespace Tests.Git
{
	/// <summary>
	/// The project store's git layer against a project's remote on the stand-in server.
	/// </summary>
	[Collection("Projects in git")]
	public class GitRepositoryTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so each test gets its own folder, removed in
		/// Dispose.
		/// </summary>
		readonly string root = Path.Combine(Path.GetTempPath(), "git-tests-" + Guid.NewGuid().ToString("N"));

		public GitRepositoryTests()
		{
			Directory.CreateDirectory(root);
		}

		public void Dispose()
		{
			Directory.Delete(root, true);
		}

		/// <summary>The git remote of a new project of a new signed-in user, as the program names it.</summary>
		internal static async Task<string> NewRemoteAsync()
		{
			var gateway = await StandInBackEnd.SignedInAsync();
			var project = await gateway.CreateProjectAsync();
			return RemoteAddress(gateway.SessionToken, project.Id);
		}

		internal static string RemoteAddress(string sessionToken, int projectId)
		{
			return string.Format(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["ProjectRemoteAddress"].Value, "client", sessionToken, projectId);
		}

		/// <summary>The commit id of the remote's branch, or null when it has none of that name.</summary>
		internal static string RemoteBranch(string remote, string name)
		{
			// ls-remote prints "<id>\t<ref>". No output, or a failed git run, means the branch is
			// absent.
			var line = RunGit(null, "ls-remote", remote, "refs/heads/" + name);
			return string.IsNullOrEmpty(line) ? null : line.Split('\t')[0];
		}

		GitRepository NewRepository(Dictionary<string, BlobData> files)
		{
			return GitRepository.Create(Path.Combine(root, Guid.NewGuid().ToString("N")), files);
		}

		static Dictionary<string, BlobData> Files(params byte[][] contents)
		{
			return contents.Select((c, i) => new KeyValuePair<string, BlobData>("f" + i, new BlobData(c))).ToDictionary(p => p.Key, p => p.Value);
		}

		static GitRef Branch(GitRepository repo, string name)
		{
			return repo.GetBranches().SingleOrDefault(b => b.GetRefName() == "refs/heads/" + name);
		}

		internal static string RunGit(string gitDir, params string[] args)
		{
			// Each argument is wrapped in quotes so paths with spaces stay one argument. --git-dir
			// goes first when given.
			var info = new ProcessStartInfo("git", string.Join(" ", (gitDir == null ? args : new[] { "--git-dir=" + gitDir }.Concat(args)).Select(a => "\"" + a + "\"")))
			{
				UseShellExecute = false,
				RedirectStandardOutput = true,
			};
			using (var p = Process.Start(info))
			{
				// Standard output is read to the end before WaitForExit, so a full pipe cannot
				// block git.
				var output = p.StandardOutput.ReadToEnd().Trim();
				p.WaitForExit();
				// Null on a nonzero exit, such as rev-parse --verify --quiet on a missing ref.
				return p.ExitCode == 0 ? output : null;
			}
		}

		[Fact]
		public async Task PushedBranchIsFetchedIntoAnotherRepositoryWithTheSameFiles()
		{
			var remote = await NewRemoteAsync();
			var dump = new byte[70000];
			new Random(3).NextBytes(dump);
			var repo = NewRepository(Files(dump, new byte[] { 1, 2, 3 }));
			var master = new GitRef(repo, "refs/heads/master");
			var work = master.CreateBranch("work");
			await repo.PushAllAsync(remote);

			Assert.Equal(RemoteBranch(remote, "work"), work.CommitHistory().First().GetId().ToString());

			var copy = NewRepository(Files());
			await copy.FetchAsync(remote, null);
			var files = Branch(copy, "work").CommitHistory().First().ReadFiles();

			Assert.Equal(new[] { "f0", "f1" }, files.Keys.OrderBy(k => k));
			Assert.Equal(dump, files["f0"].GetBytes());
			Assert.True(files["f0"].ContentEquals(new BlobData(dump)));
			// The last byte is flipped, so ContentEquals must compare the whole content and not a
			// prefix.
			dump[69999] ^= 1;
			Assert.False(files["f0"].ContentEquals(new BlobData(dump)));
		}

		[Fact]
		public void BranchMovesForwardOnUpdateAndBackOnlyOnForceUpdate()
		{
			var repo = NewRepository(Files(new byte[] { 1 }));
			var work = new GitRef(repo, "refs/heads/master").CreateBranch("work");
			var first = work.CommitHistory().First();
			var second = work.Commit("second", Files(new byte[] { 2 }));

			Assert.Equal(new[] { second, first }, work.CommitHistory().ToArray());
			Assert.Equal("second", second.Description);
			Assert.Equal(new byte[] { 2 }, second.ReadFiles()["f0"].GetBytes());

			// Assert.Throws wants exactly Exception. Moving a branch back to an ancestor is
			// refused and leaves it at second.
			Assert.Throws<Exception>(() => repo.UpdateBranch("work", first));
			Assert.Equal(second, work.CommitHistory().First());

			repo.ForceUpdateBranch("work", first);
			Assert.Equal(first, work.CommitHistory().First());

			// Forward from first to second is allowed again.
			repo.UpdateBranch("work", second);
			Assert.Equal(second, work.CommitHistory().First());
		}

		[Fact]
		public async Task BranchDeletedAndPushedIsGoneFromTheRemoteAndFromTheNextFetch()
		{
			var remote = await NewRemoteAsync();
			var repo = NewRepository(Files(new byte[] { 1 }));
			var master = new GitRef(repo, "refs/heads/master");
			master.CreateBranch("keep");
			var gone = master.CreateBranch("gone");
			await repo.PushAllAsync(remote);

			var copy = NewRepository(Files());
			await copy.FetchAsync(remote, null);
			Assert.NotNull(Branch(copy, "gone"));

			gone.Delete();
			await repo.PushAllAsync(remote);
			Assert.Null(RemoteBranch(remote, "gone"));
			Assert.NotNull(RemoteBranch(remote, "keep"));

			// The next fetch drops the branch deleted on the remote and keeps the other.
			await copy.FetchAsync(remote, null);
			Assert.Null(Branch(copy, "gone"));
			Assert.NotNull(Branch(copy, "keep"));
		}

		[Fact]
		public void RepositoryIsNotCreatedOverAnExistingOne()
		{
			var path = Path.Combine(root, "repo");
			GitRepository.Create(path, Files(new byte[] { 1 })).Dispose();

			Assert.Throws<InvalidOperationException>(() => GitRepository.Create(path, Files()));
		}
	}

	/// <summary>
	/// These tests make the gateway's progress windows (Windows Forms) while others make theirs on
	/// other threads; Mono's drawing library is not safe for that, so they run on their own.
	/// </summary>
	[CollectionDefinition("Projects in git", DisableParallelization = true)]
	public class ProjectsInGitCollection
	{
	}
}

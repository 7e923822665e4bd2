using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using App.Graphing.Addressing;
using App.Graphing.Bindings;
using App.Graphing.Data;
using App.Graphing.Matrices;
using App.Graphing.ProjectModels;
using Discovery;
using Docking.Native;
using DumpDiffBytes;
using GitMirror;
using Items;
using ProjectApi;
using ProjectLoading;
using SollaBex.Core;
using SollaBex.Core.Metadata;
using SollaBex.HttpApi.Projects;
using Tests.HttpApi;
using Xunit;
using static Tests.DataModel.TestProject;
using static Tests.Git.GitRepositoryTests;

namespace Tests.Git
{
	/// <summary>
	/// Projects kept in git through ProjectService and ProjectSession, against the stand-in server:
	/// each project a bare repository under the service's data folder, pushed to and fetched from
	/// its remote on the server.
	/// </summary>
	[Collection("Projects in git")]
	public class ProjectStoreTests : IDisposable
	{
		readonly string root = Path.Combine(Path.GetTempPath(), "project-store-tests-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// 1 MiB from a fixed seed, written as dump.bin for each test.
		/// </summary>
		readonly byte[] dump = new byte[1 << 20];

		public ProjectStoreTests()
		{
			Directory.CreateDirectory(root);
			new Random(11).NextBytes(dump);
			File.WriteAllBytes(Path.Combine(root, "dump.bin"), dump);
		}

		public void Dispose()
		{
			Directory.Delete(root, true);
		}

		/// <summary>
		/// One thread runs every job and each continuation after its awaits, as the program's one
		/// window thread does: the gateway's progress window, made on it, is shown and hidden there.
		/// </summary>
		sealed class JobThread : SynchronizationContext
		{
			readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

			public JobThread()
			{
				var thread = new Thread(() =>
				{
					// Set on the thread itself so continuations Post back onto it.
					SetSynchronizationContext(this);
					foreach (var work in queue.GetConsumingEnumerable())
						work();
				}) { IsBackground = true };
				// Windows Forms windows need a single-threaded apartment.
				thread.SetApartmentState(ApartmentState.STA);
				thread.Start();
			}

			public override void Post(SendOrPostCallback callback, object state)
			{
				queue.Add(() => callback(state));
			}
		}

		/// <summary>
		/// One thread, made on first use, serves every test in the process. Its queue never
		/// completes; as a background thread it does not keep the process alive.
		/// </summary>
		static readonly Lazy<JobThread> jobThread = new Lazy<JobThread>(() => new JobThread());

		static void OnJobThread(Func<Task> job)
		{
			var done = new TaskCompletionSource<bool>();
			jobThread.Value.Post(_ => job().ContinueWith(t =>
			{
				if (t.IsFaulted)
					done.SetException(t.Exception.InnerException);
				else
					done.SetResult(true);
			}), null);
			// Gives up after two minutes. The job itself is not stopped.
			if (!((IAsyncResult)done.Task).AsyncWaitHandle.WaitOne(TimeSpan.FromMinutes(2)))
				throw new TimeoutException();
			done.Task.GetAwaiter().GetResult();
		}

		string NewDataFolder()
		{
			return Path.Combine(root, Guid.NewGuid().ToString("N"));
		}

		async Task<(ProjectService service, ProjectDto project, string data)> NewProjectAsync(ProjectGateway gateway)
		{
			var data = NewDataFolder();
			var service = new ProjectService(gateway, data);
			await service.LoadDumpAsync(Path.Combine(root, "dump.bin"));
			// The new data folder holds only the project just made from the dump, hence Single.
			return (service, (await service.GetProjectsAsync(false)).Single(), data);
		}

		static string LocalBranch(string data, ProjectDto project, string name)
		{
			// Null when the branch is absent.
			return RunGit(Path.Combine(data, project.Id.ToString()), "rev-parse", "--verify", "--quiet", "refs/heads/" + name);
		}

		[Fact]
		public void ProjectMadeFromADumpIsListedAndItsRemoteHoldsTheCommit() => OnJobThread(async () =>
		{
			var gateway = await StandInBackEnd.SignedInAsync();
			var (service, project, data) = await NewProjectAsync(gateway);

			string remote = RemoteAddress(gateway.SessionToken, project.Id);
			Assert.NotNull(LocalBranch(data, project, "master"));
			// Equal ids show the commit reached the remote.
			Assert.Equal(LocalBranch(data, project, "master"), RemoteBranch(remote, "master"));
			Assert.Equal(dump, ((DumpData)service.Progress.GetPresenter().Project.Document.OfType<App.Dumps.DumpBuffer>().Single().Data).ToArray());
		});

		[Fact]
		public void ProjectOpenedFromTheServerIntoAnEmptyFolderHoldsTheSameDump() => OnJobThread(async () =>
		{
			var gateway = await StandInBackEnd.SignedInAsync();
			var (_, project, _) = await NewProjectAsync(gateway);
			var copyData = NewDataFolder();

			// CopyProject fetches the remote into <data>/<id> and reads the project from its branch.
			new ProjectService(gateway, copyData).CopyProject(project);

			var copy = new GitRepository(Path.Combine(copyData, project.Id.ToString()));
			var files = copy.GetBranches().Single(b => b.GetRefName() == "refs/heads/Projects.fossil").CommitHistory().First().ReadFiles();
			var catalog = new WorkingCopyFactory().Create(files).GetSession().Document;
			Assert.Equal(dump, catalog.FilterItems<DumpData>().Single().ToArray());
		});

		/// <summary>
		/// A new project's job: made from a dump, listed with its information, a map's values
		/// changed, saved and uploaded, then opened from the server into an empty data folder.
		/// </summary>
		[Fact]
		public void ProjectMadeFromADumpIsListedAndItsChangedMapComesBackFromTheServer() => OnJobThread(async () =>
		{
			var gateway = await StandInBackEnd.SignedInAsync();
			var (service, project, _) = await NewProjectAsync(gateway);
			Assert.Equal(new[] { "" }, (await new ProjectLoader(service).GetProjectInfosAsync()).GetPropertyValues("Customer"));

			var session = service.Progress;
			DocumentModel2 model = session.GetPresenter().Project;
			var folder = new NodeCollection("maps", model.Document);
			// Two byte cells at 0x100 and 0x101.
			var map = (PageNavigator)DataRecord.Create(new BlockStartKey(Map("boost", 0x100, 2, 1, Format(DataType.Byte))), model.Document);
			session.ExecuteAction(() =>
			{
				model.Maps.AddNode(folder);
				folder.AddEntry(map);
				new MapPresenter(model, map).UpdateLocation(new MatrixWrapper(new double[,] { { 7, 8 } }, 1, 2));
			}, "boost");
			await session.UploadDescriptionAsync("boost", true);

			DocumentModel2 reopened = new ProjectService(gateway, NewDataFolder()).CopyProject(project).Project;
			Assert.Equal(new double[,] { { 7, 8 } }, DataModel.TestProject.Values(new MapPresenter(reopened, Record(reopened, "boost")).GetCurrentLocation()));
			// 0x102 is just past the map's cells, so the diff there must still equal the dump.
			Assert.Equal(dump[0x102], reopened.Document.OfType<DiffRom>().Single()[0x102]);
		});

		[Fact]
		public void PushWithoutASignedInSessionIsRefused() => OnJobThread(async () =>
		{
			var gateway = await StandInBackEnd.SignedInAsync();
			var (service, project, data) = await NewProjectAsync(gateway);
			string remote = RemoteAddress(gateway.SessionToken, project.Id);
			string before = RemoteBranch(remote, "master");

			var repository = new GitRepository(Path.Combine(data, project.Id.ToString()));
			new GitRefs.GitRef(repository, "refs/heads/master").CreateBranch("offline");
			// A gateway that never signed in, with its own empty data folder.
			var signedOut = new ProjectService(StandInBackEnd.NewGateway(), NewDataFolder());

			// The refused push must leave the remote without the new branch and with master where
			// it was.
			await Assert.ThrowsAsync<IOException>(() => signedOut.UploadProjectAsync(repository, project));
			Assert.Null(RemoteBranch(remote, "offline"));
			Assert.Equal(before, RemoteBranch(remote, "master"));
		});
	}
}

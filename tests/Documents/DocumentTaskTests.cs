using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using App.Graphing.Projects;
using DumpDiffBytes;
using SollaBex.Core;
using SollaBex.HttpApi.Infrastructure;
using SollaBex.HttpApi.Tasks.DocumentTasks;
using Xunit;

namespace Tests.Documents
{
	/// <summary>
	/// The server's document tasks as the open project runs them (ProjectSession.ExecuteDocumentTaskAsync):
	/// the project committed and uploaded, the task run on the server until it finishes, the
	/// project fetched back and taken from the branch the server handed its result on.
	/// </summary>
	[Collection("Projects in git")]
	public class DocumentTaskTests
	{
		/// <summary>
		/// The array is filled from a fixed seed, so every run uses the same dump.
		/// </summary>
		readonly byte[] dump = new byte[64 * 1024];

		public DocumentTaskTests()
		{
			new Random(5).NextBytes(dump);
		}

		static DocumentTaskDtoBase NewTask(string kind, DiffRom diff)
		{
			switch (kind)
			{
				case "ECU detection": return new EcuDetectionTaskDto();
				case "map detection": return new MapsDetectionTaskDto();
				// The merge task is given the one diff as both sides.
				default: return new DiffMergeTaskDto { MyDiff = diff.EntityGuid, OtherDiff = diff.EntityGuid };
			}
		}

		[Theory]
		[InlineData("ECU detection")]
		[InlineData("map detection")]
		[InlineData("diff merge")]
		public void DocumentTaskFinishesAndTheProjectComesBackFromItsResult(string kind) => ServerProject.Run(async () =>
		{
			var project = await ServerProject.OpenAsync(dump);
			try
			{
				var session = project.Session;
				var diff = session.GetPresenter().Project.Document.OfType<DiffRom>().Single();
				// Flipping the byte at 0x10 makes the diff differ from the dump, so the result can
				// be checked for the edit.
				session.ExecuteAction(() => diff[0x10] = (byte)~dump[0x10], "changed");
				ProjectPresenter shown = null;
				// Captured so the test can check that the session reports the presenter it now
				// holds.
				session.Changed += (sender, e) => shown = e.GetPayload();
				var task = NewTask(kind, diff);

				await session.ExecuteDocumentTaskAsync(task);

				// The server's result commit, over the commit the session uploaded, is now the project's.
				Assert.Equal("Document task " + task.DocumentTaskTypeGuid, project.Message("Projects.fossil"));
				// Local and remote result branches and the fossil branch must all point at the
				// server's commit.
				Assert.Equal(project.Branch("Projects.result"), project.Branch("Projects.fossil"));
				Assert.Equal(project.Branch("Projects.fossil"), Git.GitRepositoryTests.RemoteBranch(Git.GitRepositoryTests.RemoteAddress(project.Gateway.SessionToken, project.Project.Id), "Projects.result"));
				Assert.Same(session.GetPresenter(), shown);
				var document = shown.Project.Document;
				// The dump itself is unchanged; only the diff carries the edit.
				Assert.Equal(dump, ((DumpData)document.OfType<App.Dumps.DumpBuffer>().Single().Data).ToArray());
				Assert.Equal((byte)~dump[0x10], document.OfType<DiffRom>().Single()[0x10]);
			}
			finally
			{
				// The server project is deleted even when an assertion fails.
				project.Delete();
			}
		});

		[Fact]
		public void ApplyingAPaidSolutionWithoutItsPackageIsRefusedByTheServerAndTheProjectStays() => ServerProject.Run(async () =>
		{
			var project = await ServerProject.OpenAsync(dump);
			try
			{
				var session = project.Session;
				int solution = (await Solutions.SolutionTests.CreateSolutionAsync(project, "Refused", 2, "hash-of-nothing")).Id;

				var refused = await Assert.ThrowsAsync<WebException>(() => session.ExecuteDocumentTaskAsync(new ApplySolutionTaskDto { SolutionId = solution }));

				// 402 is HTTP Payment Required. After the refusal no result branch exists and the
				// loaded dump is unchanged.
				Assert.Equal((HttpStatusCode)402, ((HttpWebResponse)refused.Response).StatusCode);
				Assert.Null(project.Branch("Projects.result"));
				Assert.Equal(dump, ((DumpData)session.GetPresenter().Project.Document.OfType<App.Dumps.DumpBuffer>().Single().Data).ToArray());
			}
			finally
			{
				project.Delete();
			}
		});
	}
}

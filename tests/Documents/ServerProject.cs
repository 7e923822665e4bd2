using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Docking.Native;
using ProjectApi;
using ProjectWorkspace;
using SollaBex.HttpApi.Projects;
using Tests.HttpApi;
using static Tests.Git.GitRepositoryTests;

namespace Tests.Documents
{
	/// <summary>
	/// A new user's project on the stand-in server, made from a dump (ProjectService.LoadDumpAsync)
	/// and opened as the main window opens it (ProjectService.CopyProject), its local repository
	/// under a data folder of its own.
	/// </summary>
	internal sealed class ServerProject
	{
		public string Login;
		public ProjectGateway Gateway;
		public ProjectService Service;
		public ProjectDto Project;
		public string Data;

		public ProjectSession Session => Service.Progress;

		public string Repository => Path.Combine(Data, Project.Id.ToString());

		public static async Task<ServerProject> OpenAsync(byte[] dump)
		{
			var opened = new ServerProject { Login = StandInBackEnd.NewLogin(), Data = Path.Combine(Path.GetTempPath(), "server-project-" + Guid.NewGuid().ToString("N")) };
			opened.Gateway = await StandInBackEnd.SignedInAsync(opened.Login);
			opened.Service = new ProjectService(opened.Gateway, opened.Data);
			string file = Path.Combine(opened.Data, "dump.bin");
			File.WriteAllBytes(file, dump);
			await opened.Service.LoadDumpAsync(file);
			opened.Project = (await opened.Service.GetProjectsAsync(false)).Single();
			opened.Service.CopyProject(opened.Project);
			return opened;
		}

		/// <summary>The commit id of a local branch, or null.</summary>
		public string Branch(string name) => RunGit(Repository, "rev-parse", "--verify", "--quiet", "refs/heads/" + name);

		/// <summary>The message of a local branch's newest commit.</summary>
		public string Message(string name) => RunGit(Repository, "log", "-1", "--format=%s", "refs/heads/" + name);

		public void Delete() => Directory.Delete(Data, true);

		/// <summary>The user's part: what is done with each modal window the job opens; none expected while null.</summary>
		public static Action<Form> User;

		/// <summary>
		/// Runs the job on this thread as the program's window thread runs it, the modal windows it
		/// opens handed to User (StartTests.Run).
		/// </summary>
		public static void Run(Func<Task> job)
		{
			try
			{
				Start.StartTests.Run(async () => { await job(); return true; }, form =>
				{
					if (User == null)
						Xunit.Assert.Fail("unexpected window " + form.Text);
					User(form);
				});
			}
			finally
			{
				User = null;
			}
		}
	}
}

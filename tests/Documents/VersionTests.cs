using System;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Windows.Forms;
using App.Drawing;
using App.Graphing.ProjectModels;
using Docking.Native;
using DocumentViewer;
using ModuleSelection;
using Platform;
using SollaBex.Mod.Installer;
using Xunit;
using static Tests.Git.GitRepositoryTests;

namespace Tests.Documents
{
	/// <summary>
	/// The open project node's versions (SollaBex.Mod.Installer.MapDocumentNode) against the
	/// stand-in server: a second dump imported as a new version, the current state saved as a named
	/// version, a version exported to a file. The node is wired by its AttachTo; its presenter holds the session, and a chart that is not attached to
	/// anything (its redraw does nothing).
	/// </summary>
	[Collection("Projects in git")]
	public class VersionTests
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		readonly byte[] dump = NewDump(1);

		static byte[] NewDump(int seed)
		{
			var bytes = new byte[64 * 1024];
			new Random(seed).NextBytes(bytes);
			return bytes;
		}

		static void Set(object owner, string name, object value)
		{
			PropertyInfo property = owner.GetType().GetProperty(name, Members);
			if (property != null)
				property.GetSetMethod(true).Invoke(owner, new[] { value });
			else
				owner.GetType().GetField(name, Members).SetValue(owner, value);
		}

		static MapDocumentNode OpenNode(ServerProject project)
		{
			var opened = project.Session.GetPresenter();
			DocumentModel2 model = opened.Project;
			var node = new MapDocumentNode();
			node.AttachTo(model);
			var presenter = (DocumentPresenter)FormatterServices.GetUninitializedObject(typeof(DocumentPresenter));
			presenter.History = project.Session;
			Set(presenter, "document", FormatterServices.GetUninitializedObject(typeof(ChartBridge)));
			Set(presenter, "model", node);
			Set(presenter, "controlled", opened);
			node.Parent = presenter;
			return node;
		}

		static Control Find(Form form, string name) => form.Controls.Find(name, true).Single();

		/// <summary>Types the version's name and description into the save-version dialog and confirms it.</summary>
		static void SaveAs(Form form, string name, string description, bool export)
		{
			Find(form, "inputTextBox").Text = name;
			Find(form, "codeTextBox").Text = description;
			((CheckBox)Find(form, "optionCheckBox")).Checked = export;
			((Button)Find(form, "okButton")).PerformClick();
		}

		/// <summary>Gives Mono's file dialog window the path and confirms it, as typing it and pressing Open or Save does.</summary>
		static void ChooseFile(Form box, string path)
		{
			DiffView.Dialogs.DesktopExists();
			var dialog = (FileDialog)box.GetType().GetField("owner", Members).GetValue(box);
			((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Members).GetValue(dialog)).Text = path;
			((Button)typeof(FileDialog).GetField("openSaveButton", Members).GetValue(dialog)).PerformClick();
		}

		/// <summary>
		/// Waits for the upload that saving a version starts and leaves running: the remote's project
		/// branch at the local one.
		/// </summary>
		static async Task UploadedAsync(ServerProject project)
		{
			string remote = RemoteAddress(project.Gateway.SessionToken, project.Project.Id);
			for (int i = 0; i < 300 && RemoteBranch(remote, "Projects.fossil") != project.Branch("Projects.fossil"); i++)
				await Task.Delay(100);
			Assert.Equal(project.Branch("Projects.fossil"), RemoteBranch(remote, "Projects.fossil"));
		}

		/// <summary>The project opened again from the server into a folder of its own.</summary>
		static DocumentModel2 Reopen(ServerProject project) =>
			new ProjectService(project.Gateway, Path.Combine(project.Data, "copy")).CopyProject(project.Project).Project;

		static byte[] Bytes(ProjectModels2.ProjectModelWrapper version) => version.CreateNode().GetData().ToArray();

		[Fact]
		public void ImportedDumpsAreNewVersionsThatTheProjectKeeps() => ServerProject.Run(async () =>
		{
			var project = await ServerProject.OpenAsync(dump);
			try
			{
				var node = OpenNode(project);
				int before = node.Controlled.Versions.Count;
				byte[] second = NewDump(2), third = NewDump(3);
				File.WriteAllBytes(Path.Combine(project.Data, "second.bin"), second);
				File.WriteAllBytes(Path.Combine(project.Data, "third.bin"), third);

				ServerProject.User = form => ChooseFile(form, Path.Combine(project.Data, "second.bin"));
				node.ImportDumpFile();
				await UploadedAsync(project);
				ServerProject.User = form => ChooseFile(form, Path.Combine(project.Data, "third.bin"));
				node.ImportDumpFile();
				await UploadedAsync(project);
				ServerProject.User = null;

				var versions = node.Controlled.Versions.Skip(before).ToList();
				Assert.Equal(new[] { second, third }, versions.Select(Bytes));
				Assert.Equal(third, node.Controlled.GetActions().GetTarget().GetData().ToArray());
				Assert.Equal(dump, node.Controlled.GetActions().GetSource().GetData().ToArray());
				var reopened = Reopen(project);
				// A commit's files come back in name order, the versions' keys, so in no set order.
				var kept = reopened.Versions.Skip(before).Select(Bytes).ToList();
				Assert.Equal(2, kept.Count);
				Assert.Contains(second, kept);
				Assert.Contains(third, kept);
				using (var selection = new ModuleSelectionForm(reopened.Versions, node))
					Assert.Equal(before + 2, ((ObjectListView)typeof(ModuleSelectionForm).GetField("listView2", Members).GetValue(selection)).GetItemCount());
			}
			finally
			{
				project.Delete();
			}
		});

		[Fact]
		public void SavedVersionKeepsItsNameAndDescriptionOnTheServer() => ServerProject.Run(async () =>
		{
			var project = await ServerProject.OpenAsync(dump);
			try
			{
				var node = OpenNode(project);
				node.Controlled.GetActions().GetTarget()[0x10] = (byte)~dump[0x10];
				var expected = (byte[])dump.Clone();
				expected[0x10] = (byte)~dump[0x10];

				ServerProject.User = form => SaveAs(form, "Stage 1", "more boost", false);
				typeof(MapDocumentNode).GetMethod("OnValidateAction", Members).Invoke(node, new object[] { null });
				ServerProject.User = null;
				await UploadedAsync(project);

				var version = node.Controlled.Versions.Last();
				Assert.Equal(("Stage 1", "more boost"), (version.Name, version.Comment));
				Assert.Equal(expected, Bytes(version));
				var kept = Reopen(project).Versions.Single(v => v.Name == "Stage 1");
				Assert.Equal("more boost", kept.Comment);
				Assert.Equal(expected, Bytes(kept));
			}
			finally
			{
				project.Delete();
			}
		});

		[Fact]
		public void SavedVersionIsExportedToTheChosenFileWithItsBytes() => ServerProject.Run(async () =>
		{
			var project = await ServerProject.OpenAsync(dump);
			try
			{
				var node = OpenNode(project);
				node.Controlled.GetActions().GetTarget()[0x20] = (byte)~dump[0x20];
				string file = Path.Combine(project.Data, "exported.bin");

				ServerProject.User = form =>
				{
					if (form is TextInputDialogs.InputDialog)
						SaveAs(form, "Stage 2", "exported", true);
					else
						ChooseFile(form, file);
				};
				typeof(MapDocumentNode).GetMethod("OnValidateAction", Members).Invoke(node, new object[] { null });
				ServerProject.User = null;
				await UploadedAsync(project);

				var expected = (byte[])dump.Clone();
				expected[0x20] = (byte)~dump[0x20];
				Assert.Equal(expected, File.ReadAllBytes(file));
			}
			finally
			{
				project.Delete();
			}
		});
	}
}

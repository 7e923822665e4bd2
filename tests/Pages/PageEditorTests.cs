using System;
using System.IO;
using System.Linq;
using System.Reflection;
using App.Graphing.Data;
using App.Pages;
using Items;
using SollaBex.Core.Metadata;
using Tests.DiffView;
using Xunit;
using static Tests.DataModel.TestProject;

namespace Tests.Pages
{
	/// <summary>
	/// The map-list panel (App.Pages.PageEditor) of an open project, made and attached as the open
	/// project node makes it.
	/// </summary>
	[Collection("Dialogs")]
	public class PageEditorTests
	{
		private static readonly byte[] Dump = new byte[0x100];

		private static PageEditor Editor(OpenProject project)
		{
			var editor = new PageEditor();
			editor.Parent = project.Node;
			editor.AttachTo(project.Model.Maps);
			return editor;
		}

		private static void Press(PageEditor editor, string group) =>
			((Controls2.ControlGroup)typeof(PageEditor).GetField(group, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor)).RaiseAction();

		/// <summary>
		/// In the main window: the map tree's items save a map list and open it in another
		/// project, each with one click opening one file dialog.
		/// </summary>
		[Fact]
		public void AMapListIsSavedAndOpenedAgain()
		{
			var dump = new byte[0x1000];
			string file = Path.Combine(Path.GetTempPath(), "maps-" + Guid.NewGuid().ToString("N") + ".bin");
			using (var first = new MainWindow.Editor(dump, Map("fuel", 0x10, 4, 2, Format(DataType.Byte))))
			{
				var folder = new NodeCollection("mine", first.Node.Controlled.Document);
				folder.AddEntry(new PageNavigator(Record(first.Node.Controlled, "fuel")));
				first.Node.Maps.AddCollection(folder);
				Assert.Equal(1, DiffView.Dialogs.CountFileDialogs(file, () => MapTree.TreeTests.Tree(first).DataBindingSource.PerformClick()));
			}
			using (var second = new MainWindow.Editor(dump))
			{
				Assert.Equal(1, DiffView.Dialogs.CountFileDialogs(file, () => MapTree.TreeTests.Tree(second).ContextMenuHandler.PerformClick()));

				NodeCollection opened = second.Node.Controlled.Maps.GetNodeAt(0);
				Assert.Equal("mine", opened.Name);
				Assert.Equal(new[] { ("fuel", 0x10) }, opened.Cast<PageNavigator>().Select(map => (map.Name, map.Address)));
			}
			File.Delete(file);
		}

		/// <summary>A map list that can't be written is reported, not taken for saved.</summary>
		[Fact]
		public void AMapListThatCannotBeWrittenIsReported()
		{
			var editor = Editor(new OpenProject(Dump, Dump));
			var dialog = (System.Windows.Forms.SaveFileDialog)typeof(PageEditor).GetField("saveDialog", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
			dialog.FileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "maps.bin");

			Assert.True(DiffView.Dialogs.AnswerMessageBox(System.Windows.Forms.DialogResult.OK, () =>
				typeof(PageEditor).GetMethod("OnSaveFileOk", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { dialog, new System.ComponentModel.CancelEventArgs() })));
		}

		[Fact]
		public void AMapSetHoldsOnlyThePagesTheProjectLacks()
		{
			var project = new OpenProject(Dump, Dump, Map("fuel", 0x10, 4, 2, Format(DataType.Byte)));
			var editor = Editor(project);
			var known = new PageNavigator(Record(project.Model, "fuel"));
			var added = new PageNavigator(Record(project.Model, "fuel")) { Name = "fuel 2", Address = 0x60 };

			editor.BuildMaps("found", new[] { known, added });

			NodeCollection set = project.Model.Maps.GetNodeAt(0);
			Assert.Equal("found", set.Name);
			Assert.True(set.System);
			Assert.Equal(new[] { 0x60 }, set.Cast<PageNavigator>().Select(map => map.Address));
		}
	}
}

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

		[Fact]
		public void AMapListIsSavedAndOpenedAgain()
		{
			var first = new OpenProject(Dump, Dump, Map("fuel", 0x10, 4, 2, Format(DataType.Byte)));
			var editor = Editor(first);
			var folder = new NodeCollection("mine", first.Model.Document);
			folder.AddEntry(new PageNavigator(Record(first.Model, "fuel")));
			editor.AddCollection(folder);
			string file = Path.Combine(Path.GetTempPath(), "maps-" + Guid.NewGuid().ToString("N") + ".bin");

			Assert.True(DiffView.Dialogs.AnswerFileDialog(file, () => Press(editor, "saveGroup")));
			var second = new OpenProject(Dump, Dump);
			Editor(second).LoadDocument(file);

			NodeCollection opened = second.Model.Maps.GetNodeAt(0);
			Assert.Equal("mine", opened.Name);
			Assert.Equal(new[] { ("fuel", 0x10) }, opened.Cast<PageNavigator>().Select(map => (map.Name, map.Address)));
			File.Delete(file);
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

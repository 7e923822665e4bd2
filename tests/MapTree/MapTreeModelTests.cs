using System.Linq;
using Elements2;
using Items;
using TreeNodeCommands;
using Xunit;
using static Tests.DataModel.TestProject;
using static Tests.MapTree.MapTreeProject;

namespace Tests.MapTree
{
	/// <summary>
	/// What the map tree's commands do to the project's map tree, through the calls they make,
	/// without an EditableTreeView (it holds the editor presenter, which waits on the main window;
	/// TreeTests runs the tree inside the main window).
	/// </summary>
	public class MapTreeModelTests
	{
		[Fact]
		public void AFolderIsAddedAndAMapMovedIntoIt()
		{
			var model = Open();

			// AddFolder's undoable action, then the move of LoadChildNodes (drop or menu).
			var folder = new NodeCollection("new folder", model.Document);
			model.Maps.AddNode(folder);
			model.Maps.Link(Record(model, "free"), model.Maps.FindOrCreateNode("new folder"));

			Assert.Equal(new[] { "folder", "new folder" }, Enumerable.Range(0, model.Maps.ItemCount()).Select(i => model.Maps.GetNodeAt(i).Name));
			Assert.Equal("new folder", Record(model, "free").Parent.Name);
			Assert.Equal(new[] { "free" }, model.Maps.FindOrCreateNode("new folder").Select(entry => entry.Name));
		}

		[Fact]
		public void AMapDeletedFromItsFolderLeavesTheProject()
		{
			var model = Open();

			// The tree's delete of a map in a folder takes the map by name out of the folder.
			model.Maps.FindOrCreateNode("folder").ApplyName("inside");

			Assert.Empty(model.Maps.FindOrCreateNode("folder"));
			Assert.Equal(new[] { "bound", "free" }, model.Maps.GetSourceFiles().Select(map => map.Name).OrderBy(name => name));
		}

		[Fact]
		public void AMapIsPutInThePlaceOfAnotherInAFolder()
		{
			var model = Open();
			var copy = new App.Graphing.Data.PageNavigator(Record(model, "free"));
			copy.Name = "copy";

			model.Maps.FindOrCreateNode("folder").SetNameWithOptions("inside", copy);

			Assert.Equal(new[] { "copy" }, model.Maps.FindOrCreateNode("folder").Select(entry => entry.Name));
			Assert.Equal(0x00, Record(model, "copy").Address);
		}

		[Fact]
		public void AMapIsPutInThePlaceOfAnotherInAGroup()
		{
			var model = Open();
			var group = new DocumentModel.DocumentNode(model.Maps.GetNodeList().FindByName<BoundItem>("group")) { Document = model.Document };
			var copy = new App.Graphing.Data.PageNavigator(Record(model, "free"));
			copy.Name = "copy";

			// The tree's replace of a map inside a group (HandleEditClick).
			group.ReplaceElement(group.FindElement(0), copy);

			Assert.Equal(1, group.GetCount());
			Assert.Equal("copy", ((App.Graphing.Addressing.DataRecord)group.FindElement(0)).Name);
		}

		[Fact]
		public void TheAssistGroupCommandMovesAMapIntoTheGroup()
		{
			var model = Open();
			var group = model.Maps.GetNodeList().FindByName<BoundItem>("group");
			var free = Record(model, "free").GetInnerHandle();

			new TreeNodeCopyCommand(free, group).Execute();

			Assert.Same(group, free.Parent);
			Assert.Equal("group", free.Name);
			Assert.Equal(2, group.ChildCount());
		}
	}
}

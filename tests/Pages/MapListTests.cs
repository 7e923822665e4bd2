using System.Linq;
using App.Graphing.Data;
using App.Graphing.ProjectModels;
using Items;
using SollaBex.Core.Metadata;
using Xunit;
using static Tests.DataModel.TestProject;

namespace Tests.Pages
{
	/// <summary>
	/// The map-list panel (App.Pages.PageEditor) writes its model's snapshot to the chosen file and
	/// restores a file it opens into the model (OnSaveFileOk, LoadDocument); here the snapshot goes
	/// from one project's map tree into another's.
	/// </summary>
	public class MapListTests
	{
		private static readonly byte[] Dump = new byte[0x100];

		private static NodeCollection Folder(DocumentModel2 model, string name)
		{
			return Enumerable.Range(0, model.Maps.ItemCount()).Select(model.Maps.GetNodeAt).Single(folder => folder.Name == name);
		}

		[Fact]
		public void ASnapshotKeepsTheFoldersOrderSystemFlagsAndMapDefinitions()
		{
			var first = new DocumentModel2(Open(Dump, Map("fuel", 0x10, 4, 2, Format(DataType.ShortHL)), Map("spark", 0x40, 8, 1, Format(DataType.Byte))));
			// A user folder as AddCollection adds it, and a system set as BuildMaps builds it (copies
			// of the pages).
			PageNavigator fuel = Record(first, "fuel"), spark = Record(first, "spark");
			var user = new NodeCollection("user", first.Document);
			user.AddEntry(new PageNavigator(fuel));
			first.Maps.AddNode(user);
			var set = new NodeCollection("set", first.Document) { System = true };
			set.AddEntry(new PageNavigator(spark));
			set.AddEntry(new PageNavigator(fuel));
			first.Maps.AddNode(set);

			byte[] file = first.Maps.GetSnapshot();
			var second = new DocumentModel2(Open(Dump));
			second.Maps.RestoreSnapshot(file);

			Assert.Equal(2, second.Maps.ItemCount());
			Assert.Equal(new[] { "user", "set" }, Enumerable.Range(0, 2).Select(index => second.Maps.GetNodeAt(index).Name));
			Assert.False(Folder(second, "user").System);
			Assert.True(Folder(second, "set").System);
			PageNavigator[] maps = Folder(second, "set").Cast<PageNavigator>().ToArray();
			Assert.Equal(new[] { "spark", "fuel" }, maps.Select(map => map.Name));
			Assert.Equal(new[] { 0x40, 0x10 }, maps.Select(map => map.Address));
			Assert.Equal(new[] { 8, 4 }, maps.Select(map => map.Page.Size));
			Assert.Equal(new[] { 1, 2 }, maps.Select(map => map.PendingPage.Size));
			Assert.Equal(DataType.ShortHL, maps[1].GetFormatCode().Format.Type);
			// The maps read back are maps of the second project.
			Assert.Equal(3, second.Maps.GetSourceFiles().Count);
		}
	}
}

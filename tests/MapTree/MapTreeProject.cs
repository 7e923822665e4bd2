using System;
using App.Graphing.ProjectModels;
using CatalogStore;
using Discovery;
using Documents;
using SollaBex.Core;
using SollaBex.Core.Metadata;
using static Tests.DataModel.TestProject;

namespace Tests.MapTree
{
	/// <summary>
	/// A project made in memory whose map tree has folders: at the root the map "free", the
	/// folder "folder" holding the map "inside", and the group "group" (bound maps) holding the
	/// map "bound"; all maps are 2 by 2 bytes.
	/// </summary>
	internal static class MapTreeProject
	{
		public static DocumentModel2 Open()
		{
			var catalog = new ItemCatalog();
			var original = new DumpData(new byte[256]);
			Guid dumpId = catalog.CreateEntry(original);
			catalog.CreateEntry(RoundTrip(new DumpDiffData(original, dumpId)));
			var root = new MapTreeNode { IsRoot = true, Name = "root" };
			root.Children.Add(MapNode(catalog, "free", 0x00));
			var folder = new MapTreeNode { Name = "folder", NodeGuid = Guid.NewGuid() };
			folder.Children.Add(MapNode(catalog, "inside", 0x10));
			root.Children.Add(folder);
			var group = new MapTreeNode { IsGroup = true, Name = "group", NodeGuid = Guid.NewGuid() };
			group.Children.Add(MapNode(catalog, "bound", 0x20));
			root.Children.Add(group);
			catalog.CreateEntry(root);
			catalog.CreateEntry(new ProjectInfo());
			return new DocumentModel2(new EntityCollectionFactory().CreateCollection(catalog));
		}

		private static MapTreeNode MapNode(ItemCatalog catalog, string name, int address) =>
			new MapTreeNode { IsMap = true, Name = name, NodeGuid = catalog.CreateEntry(Map(name, address, 2, 2, Format(DataType.Byte))) };
	}
}

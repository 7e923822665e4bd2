using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App.Graphing.Data;
using App.Graphing.ProjectModels;
using CatalogStore;
using Discovery;
using Documents;
using SollaBex.Core;
using SollaBex.Core.Metadata;
using SollaBex.Core.Serializers;

namespace Tests.DataModel
{
	/// <summary>
	/// A project made in memory: the original dump, its modified copy (a diff read back through
	/// the diff serializer), the map tree with the given maps, and the project info, opened
	/// through the program's entity factories.
	/// </summary>
	internal static class TestProject
	{
		/// <summary>
		/// The map's limits are taken from its format's limits.
		/// </summary>
		public static MapData Map(string name, int address, int columns, int rows, DataFormat format)
		{
			return new MapData
			{
				Name = name,
				Address = address,
				XAxis = new AxisData { Size = columns },
				YAxis = new AxisData { Size = rows },
				Format = format,
				Minimum = format.Minimum,
				Maximum = format.Maximum
			};
		}

		public static DataFormat Format(DataType type, bool signed = false, double factor = 1, double offset = 0, bool reciprocal = false)
		{
			return new DataFormat { Type = type, Signed = signed, Factor = factor, Offset = offset, Reciprocal = reciprocal };
		}

		/// <summary>
		/// The dump goes in first because the diff needs its entry id. The diff is passed through
		/// the binary serializer so tests work on what a saved project reads back. Each map's entry
		/// id becomes its tree node's NodeGuid, which is what ties the tree to the data.
		/// </summary>
		public static EntityCollection Open(byte[] dump, params MapData[] maps)
		{
			var catalog = new ItemCatalog();
			var original = new DumpData(dump);
			Guid dumpId = catalog.CreateEntry(original);
			catalog.CreateEntry(RoundTrip(new DumpDiffData(original, dumpId)));
			var root = new MapTreeNode { IsRoot = true, Name = "root" };
			foreach (MapData map in maps)
			{
				root.Children.Add(new MapTreeNode { IsMap = true, Name = map.Name, NodeGuid = catalog.CreateEntry(map) });
			}
			catalog.CreateEntry(root);
			catalog.CreateEntry(new ProjectInfo());
			return new EntityCollectionFactory().CreateCollection(catalog);
		}

		public static DumpDiffData RoundTrip(DumpDiffData diff)
		{
			var serializer = new BinaryDumpDiffSerializer();
			var stream = new MemoryStream();
			serializer.Serialize(stream, diff);
			// The stream is rewound, or Deserialize would start at the end of what was written.
			stream.Position = 0;
			return (DumpDiffData)serializer.Deserialize(stream);
		}

		public static PageNavigator Record(DocumentModel2 model, string name)
		{
			// Throws unless exactly one map has the name.
			return model.Maps.GetSourceFiles().Single(map => map.Name == name);
		}

		/// <summary>
		/// Copies into a plain array so xUnit compares the cells by value.
		/// </summary>
		public static double[,] Values(App.Graphing.Matrices.MatrixWrapper matrix)
		{
			var values = new double[matrix.GetRowCount(), matrix.Columns];
			for (int row = 0; row < matrix.GetRowCount(); row++)
				for (int column = 0; column < matrix.Columns; column++)
					values[row, column] = matrix[row, column];
			return values;
		}
	}
}

using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using DataSetFiles;
using DataSetModes;
using DataSetXmlSerialization;
using Xunit;

namespace Tests.Exports
{
	/// <summary>
	/// A DataSet written and read back: by DataSetXmlHelper in its two forms, and as a file by
	/// DataSetFileStore (an XML header with the versions and the form, the DataSet in base64).
	/// The file's element and attribute names are hidden strings: the store writes and looks for
	/// their placeholders, and the writer and the reader use different ones, so a saved file is
	/// read back here by those names rather than through LoadFromFile.
	/// </summary>
	public class DataSetFileTests
	{
		/// <summary>
		/// Covers int, string, double, DateTime, byte[] and short columns. AcceptChanges leaves
		/// every row Unchanged.
		/// </summary>
		private static DataSet Project()
		{
			var set = new DataSet("project");
			DataTable maps = set.Tables.Add("maps");
			maps.Columns.Add("Id", typeof(int));
			maps.Columns.Add("Name", typeof(string));
			maps.Columns.Add("Factor", typeof(double));
			maps.Columns.Add("Changed", typeof(DateTime));
			maps.Columns.Add("Data", typeof(byte[]));
			maps.Rows.Add(1, "Injection", 0.5, new DateTime(2020, 5, 17, 14, 30, 0), new byte[] { 1, 2, 3 });
			// A null name, a DBNull factor and an empty byte array must all survive the round
			// trip.
			maps.Rows.Add(2, null, DBNull.Value, new DateTime(2021, 1, 2), new byte[0]);
			DataTable axes = set.Tables.Add("axes");
			axes.Columns.Add("Map", typeof(int));
			axes.Columns.Add("Size", typeof(short));
			axes.Rows.Add(1, (short)16);
			set.AcceptChanges();
			return set;
		}

		private static object[][] Rows(DataTable table)
		{
			return table.Rows.Cast<DataRow>().Select(row => row.ItemArray).ToArray();
		}

		/// <summary>
		/// Reports data version 7 when saving. CreateDataSet records the version it is asked for
		/// and returns the schema with empty tables.
		/// </summary>
		private class Store : DataSetFileStore
		{
			public int CreatedVersion = -1;

			public Store(DataSetLoadMode format)
			{
				DataFormat = format;
			}

			protected override int GetDataVersion() => 7;

			protected override DataSet CreateDataSet(int version)
			{
				CreatedVersion = version;
				DataSet set = Project();
				foreach (DataTable table in set.Tables)
					table.Clear();
				return set;
			}

			public void Save(DataSet set) => SaveToFile(set);

			public DataSet Load() => LoadFromFile();
		}

		[Theory]
		[InlineData(DataSetLoadMode.Binary)]
		[InlineData(DataSetLoadMode.Xml)]
		public void ADataSetSavedInEitherFormLoadsBackWithItsRows(DataSetLoadMode mode)
		{
			DataSet saved = Project();
			var stream = new MemoryStream();
			DataSetXmlHelper.SaveDataSet(stream, saved, mode);
			stream.Position = 0;

			var loaded = new DataSet();
			DataSetXmlHelper.LoadDataSet(stream, loaded, mode, true);

			// Table order is kept.
			Assert.Equal(new[] { "maps", "axes" }, loaded.Tables.Cast<DataTable>().Select(t => t.TableName).ToArray());
			Assert.Equal(Rows(saved.Tables["maps"]), Rows(loaded.Tables["maps"]));
			Assert.Equal(Rows(saved.Tables["axes"]), Rows(loaded.Tables["axes"]));
		}

		[Fact]
		public void ABinaryLoadIntoATargetWithoutSomeTablesAndColumnsSkipsTheirValues()
		{
			var stream = new MemoryStream();
			DataSetXmlHelper.SaveDataSet(stream, Project(), DataSetLoadMode.Binary);
			stream.Position = 0;
			// The target has no "maps" table and no "Map" column. Those values are dropped, and
			// "Unit" takes its default "mm".
			var target = new DataSet();
			DataTable axes = target.Tables.Add("axes");
			axes.Columns.Add("Size", typeof(short));
			axes.Columns.Add("Unit", typeof(string)).DefaultValue = "mm";

			DataSetXmlHelper.LoadDataSet(stream, target, DataSetLoadMode.Binary, false);

			Assert.Single(target.Tables);
			Assert.Equal(new[] { new object[] { (short)16, "mm" } }, Rows(axes));
		}

		[Fact]
		public void ASavedFileHoldsTheVersionsTheFormAndTheDataSet()
		{
			string path = Path.GetTempFileName();
			try
			{
				var store = new Store(DataSetLoadMode.Binary) { FilePath = path };
				store.Save(Project());

				var document = new XmlDocument();
				document.Load(path);
				var names = new XmlNamespaceManager(document.NameTable);
				names.AddNamespace("h", "S221622");
				names.AddNamespace("d", "S221780");
				// The header holds 1, GetDataVersion's 7, and the form as its number.
				var header = (XmlElement)document.DocumentElement.SelectSingleNode("h:S221606", names);
				Assert.Equal("1", header.GetAttribute("S221692"));
				Assert.Equal("7", header.GetAttribute("S221718"));
				Assert.Equal(((int)DataSetLoadMode.Binary).ToString(), header.GetAttribute("S221744"));
				var data = new MemoryStream(Convert.FromBase64String(document.DocumentElement.SelectSingleNode("d:S221768", names).InnerText));
				var loaded = new DataSet();
				DataSetXmlHelper.LoadDataSet(data, loaded, DataSetLoadMode.Binary, true);
				Assert.Equal(Rows(Project().Tables["maps"]), Rows(loaded.Tables["maps"]));
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void AFileIsLoadedIntoTheDataSetOfItsOwnVersionInTheFormItNames()
		{
			var data = new MemoryStream();
			DataSetXmlHelper.SaveDataSet(data, Project(), DataSetLoadMode.Xml);
			string path = Path.GetTempFileName();
			// Written by hand with the reader's names. The file names the Xml form and version 3,
			// while the store was built for Binary.
			File.WriteAllText(path,
				"<file><S221972 S222048=\"1\" S222074=\"" + (int)DataSetLoadMode.Xml + "\" S222178=\"3\" />" +
				"<S222204>" + Convert.ToBase64String(data.ToArray()) + "</S222204></file>");
			try
			{
				var store = new Store(DataSetLoadMode.Binary) { FilePath = path };

				DataSet loaded = store.Load();

				// The version passed to CreateDataSet comes from the file, not GetDataVersion's 7.
				Assert.Equal(3, store.CreatedVersion);
				Assert.Equal(Rows(Project().Tables["maps"]), Rows(loaded.Tables["maps"]));
				Assert.Equal(Rows(Project().Tables["axes"]), Rows(loaded.Tables["axes"]));
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}

using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using App.Graphing.Bindings;
using App.Graphing.Data;
using App.Graphing.Matrices;
using App.Graphing.ProjectModels;
using GridSheets;
using ImageExport;
using ProjectData;
using SheetRendering;
using SollaBex.Core.Metadata;
using TableFormatting;
using Xunit;
using static Tests.DataModel.TestProject;

namespace Tests.Exports
{
	/// <summary>
	/// A map's table exported: as delimited text and as a picture through the grid library (the
	/// map's values in a sheet, one row per Y-axis value, as the table view shows them), and as
	/// the map's raw bytes through the raw-map exporter. Nothing in the program fills a sheet
	/// from a map (the table view is a plain DataGridView), so the test fills it.
	/// </summary>
	public class MapTableExportTests
	{
		// A 4x3 map of bytes at 0x10, factor 0.5 and offset 10, so the values carry decimals.
		private static readonly byte[] Dump = Enumerable.Range(0, 64).Select(i => (byte)(i * 3)).ToArray();

		private static DocumentModel2 Project(DataFormat format, out PageNavigator map)
		{
			var model = new DocumentModel2(Open(Dump, Map("map", 0x10, 4, 3, format)));
			map = Record(model, "map");
			return model;
		}

		private static GridSheet Sheet(MatrixWrapper matrix)
		{
			var sheet = new GridSheet();
			sheet.SetDimensions(matrix.GetRowCount(), matrix.Columns);
			for (int row = 0; row < matrix.GetRowCount(); row++)
				for (int column = 0; column < matrix.Columns; column++)
					sheet.SetCell(row, column, new GridModel.GridCell(matrix[row, column]));
			return sheet;
		}

		[Fact]
		public void TheTableWrittenAsDelimitedTextReadsBackAsTheMapsValues()
		{
			DocumentModel2 model = Project(Format(DataType.Byte, factor: 0.5, offset: 10), out PageNavigator map);
			MatrixWrapper matrix = new MapPresenter(model, map).GetCurrentLocation();
			var writer = new TableWriter();
			var text = new StringWriter();

			writer.WriteTable(Sheet(matrix), text);

			string[] lines = text.ToString().Split(new[] { writer.NewLine }, StringSplitOptions.None);
			Assert.Equal(4, lines.Length);
			Assert.Equal("", lines[3]);
			double[,] read = new double[3, 4];
			for (int row = 0; row < 3; row++)
			{
				string[] fields = lines[row].Split(new[] { writer.ListSeparator }, StringSplitOptions.None);
				Assert.Equal(4, fields.Length);
				for (int column = 0; column < 4; column++)
					read[row, column] = double.Parse(fields[column], CultureInfo.CurrentCulture);
			}
			Assert.Equal(Tests.DataModel.TestProject.Values(matrix), read);
			Assert.Equal(Dump[0x10 + 4 + 1] * 0.5 + 10, read[1, 1]);
		}

		[Fact]
		public void TheTableDrawnAsABitmapHasTheSizeOfItsColumnsAndRows()
		{
			DocumentModel2 model = Project(Format(DataType.Byte), out PageNavigator map);
			GridSheet sheet = Sheet(new MapPresenter(model, map).GetCurrentLocation());
			sheet.Columns.SetWidth(1, 80);
			sheet.Rows.SetHeight(2, 33);
			int width = Enumerable.Range(0, 4).Sum(column => sheet.Columns.GetWidth(column));
			int height = Enumerable.Range(0, 3).Sum(row => sheet.Rows.GetHeight(row));

			using (Bitmap bitmap = new SheetBitmapRenderer().RenderToBitmap(sheet, sheet.FullRange))
			{
				Assert.Equal(new Size(width, height), bitmap.Size);
				Assert.Equal(3 * sheet.Columns.GetWidth(0) + 80, bitmap.Width);
				Assert.Equal(2 * sheet.Rows.GetHeight(0) + 33, bitmap.Height);
				// The last cell, below the taller row's top and right of the wider column, has its
				// text drawn.
				int left = width - sheet.Columns.GetWidth(3), top = height - 33;
				bool drawn = false;
				for (int x = left; x < width && !drawn; x++)
					for (int y = top; y < height && !drawn; y++)
						drawn = bitmap.GetPixel(x, y).GetBrightness() < 0.5f;
				Assert.True(drawn, "the last cell's value is drawn in its own slot");
			}
		}

		[Fact]
		public void TheRawExportWritesTheMapsBytesFromTheDumpIntoOneNewFile()
		{
			DocumentModel2 model = Project(Format(DataType.ShortHL), out PageNavigator map);
			string root = Path.Combine(Path.GetTempPath(), "rawexport-" + Guid.NewGuid().ToString("N"));
			string output = Path.Combine(root, "out");
			Directory.CreateDirectory(output);
			var project = (ProjectView)model.GetProjectView();
			project.CarBrand = "Car";
			project.EcuBrand = "Ecu";
			project.SetEcuType("Type");
			try
			{
				new ImageExporter(output).Serialize(map, project, model.GetActions().GetTarget());

				// The path pieces between the folders are hidden strings; with their placeholders
				// the folders and the file are named side by side under the output's parent.
				string[] files = Directory.GetFiles(root, "*", SearchOption.AllDirectories);
				string file = Assert.Single(files);
				Assert.Contains("map", Path.GetFileName(file));
				Assert.Equal(Dump.Skip(0x10).Take(4 * 3 * 2).ToArray(), File.ReadAllBytes(file));
			}
			finally
			{
				Directory.Delete(root, true);
			}
		}

		[Fact]
		public void TheRawExporterRefusesAnOutputFolderThatDoesNotExist()
		{
			Assert.Throws<ArgumentException>(() => new ImageExporter(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))));
		}
	}
}

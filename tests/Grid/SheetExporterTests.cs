using System.IO;
using System.Linq;
using System.Xml.Linq;
using ExportSettings;
using GridExport;
using GridSheets;
using Xunit;

namespace Tests.Grid
{
	public class SheetExporterTests
	{
		[Fact]
		public void ExportWritesOneElementPerRowWithTheCellsText()
		{
			var sheet = new GridSheet();
			sheet.SetDimensions(2, 3);
			for (int r = 0; r < 2; r++)
				for (int c = 0; c < 3; c++)
					sheet.SetCell(r, c, new GridModel.GridCell(r * 10 + c));
			var stream = new MemoryStream();
			new SheetExporter(ExportFlags.None, Path.GetTempPath(), "", stream).ExportSheet(sheet);

			var table = XElement.Parse(System.Text.Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF'));
			var rows = table.Elements().ToList();
			Assert.Equal(2, rows.Count);
			Assert.Equal(new[] { "0", "1", "2" }, rows[0].Elements().Select(e => e.Value).ToArray());
			Assert.Equal(new[] { "10", "11", "12" }, rows[1].Elements().Select(e => e.Value).ToArray());
		}

		[Fact]
		public void AnEmptyPositionIsAClosedCellAndABlockCarriesItsSpans()
		{
			var sheet = new GridSheet();
			sheet.SetDimensions(2, 3);
			var wide = new GridModel.GridCell("wide") { ColumnSpan = 2 };
			sheet.SetCell(0, 0, wide);
			sheet.SetCell(0, 2, new GridModel.GridCell("c"));
			sheet.SetCell(1, 1, new GridModel.GridCell("d"));
			var stream = new MemoryStream();
			new SheetExporter(ExportFlags.None, Path.GetTempPath(), "", stream).ExportSheet(sheet);

			var table = XElement.Parse(System.Text.Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF'));
			var rows = table.Elements().ToList();
			Assert.Equal(2, rows.Count);
			Assert.Equal("wide", rows[0].Elements().First().Value);
			Assert.Equal(new[] { "2", "1" }, rows[0].Elements().First().Attributes().Take(2).Select(a => a.Value).ToArray());
			Assert.Equal("c", rows[0].Elements().Last().Value);
			Assert.Equal(3, rows[1].Elements().Count());
			Assert.Equal("d", rows[1].Elements().ElementAt(1).Value);
		}

		[Fact]
		public void APictureIsSavedInTheOutputFolderAndNamedUnderTheReplacement()
		{
			string folder = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			var exporter = new SheetExporter(ExportFlags.None, folder, "pictures", new MemoryStream());
			string path = exporter.GetImagePath(new System.Drawing.Bitmap(2, 2));

			string file = Assert.Single(Directory.GetFiles(folder));
			Assert.Equal(Path.Combine("pictures", Path.GetFileName(file)), path);
			Directory.Delete(folder, true);
		}
	}
}

using System.Drawing;
using System.Windows.Forms;
using CellAddressing;
using CellEvents;
using EditingOptions;
using GridSheets;
using RangeModel;
using Xunit;

namespace Tests.Grid
{
	[Collection("Grid forms")]
	public class GridSheetTests
	{
		/// <summary>
		/// Each cell holds r * 10 + c, so a value's digits name its position; row 2, column 3 holds
		/// 23. The int editor parses typed text.
		/// </summary>
		private static GridSheet MakeSheet(int rows, int columns)
		{
			var sheet = new GridSheet { Size = new Size(400, 300) };
			sheet.SetDimensions(rows, columns);
			for (int r = 0; r < rows; r++)
				for (int c = 0; c < columns; c++)
				{
					var cell = new GridModel.GridCell(r * 10 + c);
					cell.SetController(new Hosts.TextEditor(typeof(int)));
					sheet.SetCell(r, c, cell);
				}
			return sheet;
		}

		private static Form Show(GridSheet sheet)
		{
			var form = new Form();
			form.Controls.Add(sheet);
			form.Show();
			return form;
		}

		[Fact]
		public void CellsShowTheirValues()
		{
			var sheet = MakeSheet(3, 4);
			Assert.Equal(3, sheet.RowCount);
			Assert.Equal(4, sheet.ColumnCount);
			Assert.Equal("23", sheet.GetItem(2, 3).DisplayText);
			using (var bitmap = new SheetRendering.SheetBitmapRenderer().RenderToBitmap(sheet, sheet.FullRange))
			{
				// The test expects columns 50 px wide and rows 20 px high, so 4 columns by 3 rows
				// render as 200 × 60.
				Assert.Equal(new Size(4 * 50, 3 * 20), bitmap.Size);
				int dark = 0;
				// Only the first 50 × 20 block, which is cell (0, 0), is scanned. Dark pixels
				// there mean its "0" was drawn.
				for (int x = 0; x < 50; x++)
					for (int y = 0; y < 20; y++)
						if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f)
							dark++;
				Assert.True(dark > 0, "the first cell's text is drawn");
			}
		}

		[Fact]
		public void EditingACellThroughItsEditorChangesTheValue()
		{
			var sheet = MakeSheet(3, 3);
			using (Show(sheet))
			{
				var position = new GridPosition(1, 2);
				Assert.True(sheet.Selection.Focus(position, true));
				var cell = new CellReference(sheet, position);
				cell.TryCommit();
				var editor = (Hosts.TextEditor)cell.Element.GetController();
				// IsCellEmpty is true while the editor is open on the cell and false again once
				// the edit is committed.
				Assert.True(cell.IsCellEmpty(), "the editor is open on the cell");
				editor.EditorHost().Text = "57";
				Assert.True(cell.Select(false));
				Assert.Equal(57, sheet.GetItem(1, 2).Value);
				Assert.False(cell.IsCellEmpty());
			}
		}

		[Fact]
		public void TextTheValidatorCannotReadKeepsTheOldValueAndTheEditorOpen()
		{
			var sheet = MakeSheet(2, 2);
			using (Show(sheet))
			{
				var position = new GridPosition(0, 1);
				sheet.Selection.Focus(position, true);
				var cell = new CellReference(sheet, position);
				cell.TryCommit();
				((Hosts.TextEditor)cell.Element.GetController()).EditorHost().Text = "abc";
				// "abc" cannot be read as an int, so the commit is refused. Row 0, column 1 keeps
				// its 1 and the editor stays open.
				Assert.False(cell.Select(false));
				Assert.Equal(1, sheet.GetItem(0, 1).Value);
				Assert.True(cell.IsCellEmpty());
			}
		}

		[Fact]
		public void CopyingASelectedRangeGivesTabSeparatedText()
		{
			var sheet = MakeSheet(3, 3);
			using (Show(sheet))
			{
				sheet.EditMode = EditFlags.Copy;
				sheet.Selection.Focus(new GridPosition(0, 1), true);
				// TextRange(0, 1, 1, 2) covers rows 0–1 and columns 1–2, giving 1, 2, 11 and 12.
				// Cells are joined by tabs and rows by CRLF.
				sheet.Selection.SetRangeSelected(new TextRange(0, 1, 1, 2), true);
				var keys = new KeyEventArgs(Keys.Control | Keys.C);
				sheet.HandleKeyDown(keys);
				Assert.True(keys.Handled);
				Assert.Equal("1\t2\r\n11\t12", Clipboard.GetText());
			}
		}

		[Fact]
		public void PastingWritesTheValuesFromTheFocusedCell()
		{
			var sheet = MakeSheet(3, 3);
			using (Show(sheet))
			{
				sheet.EditMode = EditFlags.Copy | EditFlags.Paste;
				Clipboard.SetText("7\t8\r\n9\t10");
				// The 2 × 2 block lands with its corner at the focused cell (1, 1). Cells outside
				// it keep their values, and the pasted range becomes selected.
				sheet.Selection.Focus(new GridPosition(1, 1), true);
				sheet.HandleKeyDown(new KeyEventArgs(Keys.Control | Keys.V));
				Assert.Equal(7, sheet.GetItem(1, 1).Value);
				Assert.Equal(8, sheet.GetItem(1, 2).Value);
				Assert.Equal(9, sheet.GetItem(2, 1).Value);
				Assert.Equal(10, sheet.GetItem(2, 2).Value);
				Assert.Equal(0, sheet.GetItem(0, 0).Value);
				Assert.True(sheet.Selection.IsRangeSelected(new TextRange(1, 1, 2, 2)));
			}
		}
	}
}

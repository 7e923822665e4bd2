using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CellAddressing;
using CellEvents;
using GridSheets;
using RangeModel;
using Xunit;

namespace Tests.Grid
{
	/// <summary>
	/// What a table view of a map needs from the grid: axis headers, a cell coloured on its own,
	/// the selected cells with a change notice, and a notice for each edited value.
	/// </summary>
	[Collection("Grid forms")]
	public class TableViewRecipeTests
	{
		/// <summary>
		/// Builds a (rows + 1) × (columns + 1) sheet. Row 0 holds the x labels, column 0 holds the
		/// y labels, and values[r, c] sits at (r + 1, c + 1) with a double editor.
		/// </summary>
		private static GridSheet MakeTable(double[,] values)
		{
			int rows = values.GetLength(0), columns = values.GetLength(1);
			var sheet = new GridSheet { Size = new Size(400, 300) };
			sheet.SetDimensions(rows + 1, columns + 1);
			sheet.LeftColumn = 1; // frozen rows: the X-axis header
			sheet.TopRow = 1;     // frozen columns: the Y-axis header
			for (int c = 0; c < columns; c++)
				sheet.SetCell(0, c + 1, new GridModel.GridCell("x" + c));
			for (int r = 0; r < rows; r++)
			{
				sheet.SetCell(r + 1, 0, new GridModel.GridCell("y" + r));
				for (int c = 0; c < columns; c++)
				{
					var cell = new GridModel.GridCell(values[r, c]);
					cell.SetController(new Hosts.TextEditor(typeof(double)));
					sheet.SetCell(r + 1, c + 1, cell);
				}
			}
			return sheet;
		}

		[Fact]
		public void ACellWithItsOwnViewIsPaintedInItsColour()
		{
			var sheet = MakeTable(new double[,] { { 1, 2 }, { 3, 4 } });
			sheet.GetItem(2, 2).View = new Styles2.LabelElement { BackColor = Color.FromArgb(255, 0, 0) };
			using (var bitmap = new SheetRendering.SheetBitmapRenderer().RenderToBitmap(sheet, sheet.FullRange))
			{
				int width = sheet.Columns.GetWidth(0), height = sheet.Rows.GetHeight(0);
				// The offsets assume every column is as wide as column 0 and every row as high as
				// row 0. The +3 keeps the sample inside cell (2, 2), away from its border.
				Color inside = bitmap.GetPixel(2 * width + 3, 2 * height + 3);
				Color other = bitmap.GetPixel(width + 3, height + 3);
				Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), inside.ToArgb());
				// Cell (1, 1) has no view of its own, so its colour must differ from the coloured
				// cell.
				Assert.NotEqual(inside.ToArgb(), other.ToArgb());
			}
		}

		[Fact]
		public void SelectionChangesAreAnnouncedAndTheSelectedCellsCanBeRead()
		{
			var sheet = MakeTable(new double[,] { { 1, 2, 3 }, { 4, 5, 6 } });
			using (var form = new Form())
			{
				form.Controls.Add(sheet);
				form.Show();
				int notices = 0;
				sheet.Selection.SelectionChanged += (sender, e) => notices++;
				sheet.Selection.Focus(new GridPosition(1, 1), true);
				sheet.Selection.SetRangeSelected(new TextRange(1, 1, 2, 2), true);
				Assert.True(notices > 0);
				// Sorting by (row, column) keeps the comparison independent of the order in which
				// the positions are enumerated.
				var selected = sheet.Selection.Clone().GetCellsPositions().Select(p => (p.GetRow(), p.Column)).OrderBy(p => p).ToList();
				Assert.Equal(new List<(int, int)> { (1, 1), (1, 2), (2, 1), (2, 2) }, selected);
			}
		}

		[Fact]
		public void AGridWideNotifierHearsEveryEditedValue()
		{
			var sheet = MakeTable(new double[,] { { 1, 2 }, { 3, 4 } });
			var edited = new List<(int, int, object)>();
			var notifier = new InteractiveControls.InteractiveControl();
			notifier.ValueChanged += (sender, e) =>
			{
				var cell = (CellReference)sender;
				edited.Add((cell.Position.GetRow(), cell.Position.Column, cell.Value));
			};
			// The notifier is added to the selection model and then hears each committed edit,
			// with the CellReference as sender.
			sheet.GetSelectionModel().AddItem(notifier);
			using (var form = new Form())
			{
				form.Controls.Add(sheet);
				form.Show();
				var position = new GridPosition(2, 1);
				sheet.Selection.Focus(position, true);
				var reference = new CellReference(sheet, position);
				reference.TryCommit();
				((Hosts.TextEditor)reference.Element.GetController()).EditorHost().Text = "7.5";
				Assert.True(reference.Select(false));
			}
			// Exactly one notice is expected. The value arrives as a boxed double, so an int 7 or
			// the string "7.5" would not compare equal.
			Assert.Equal(new List<(int, int, object)> { (2, 1, (object)7.5) }, edited);
		}
	}
}

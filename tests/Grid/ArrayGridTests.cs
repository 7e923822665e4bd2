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
	public class ArrayGridTests
	{
		private static ArrayGrid MakeGrid(double[,] data)
		{
			var grid = new ArrayGrid { LeftColumn = 1, TopRow = 1, EditMode = EditFlags.Copy | EditFlags.Paste };
			grid.Data = data;
			grid.ValueCell.SetController(new Hosts.TextEditor(typeof(double)));
			return grid;
		}

		[Fact]
		public void TheArrayShowsBelowAndRightOfTheNumberingHeaders()
		{
			var data = new double[,] { { 1.5, 2 }, { 3, 4 }, { 5, 6 } };
			var grid = MakeGrid(data);
			Assert.Equal(4, grid.Rows.Count);
			Assert.Equal(3, grid.Columns.Count);
			Assert.Equal("4", new CellReference(grid, new GridPosition(2, 2)).GetDisplayText());
			Assert.Equal("1", new CellReference(grid, new GridPosition(0, 2)).GetDisplayText());
			Assert.Equal("2", new CellReference(grid, new GridPosition(3, 0)).GetDisplayText());
		}

		[Fact]
		public void EditingAndPastingWriteTheArray()
		{
			var data = new double[,] { { 1, 2 }, { 3, 4 } };
			var grid = MakeGrid(data);
			using (var form = new Form())
			{
				form.Controls.Add(grid);
				form.Show();
				var position = new GridPosition(1, 1);
				grid.Selection.Focus(position, true);
				var cell = new CellReference(grid, position);
				cell.TryCommit();
				((Hosts.TextEditor)grid.ValueCell.GetController()).EditorHost().Text = "2.25";
				Assert.True(cell.Select(false));
				Assert.Equal(2.25, data[0, 0]);

				Clipboard.SetText("7\t8");
				grid.Selection.Focus(new GridPosition(2, 1), true);
				grid.HandleKeyDown(new KeyEventArgs(Keys.Control | Keys.V));
				Assert.Equal(new double[,] { { 2.25, 2 }, { 7, 8 } }, data);
			}
		}

		[Fact]
		public void ReleasingTheButtonThatStartedADragSelectionEndsIt()
		{
			var grid = MakeGrid(new double[,] { { 1, 2 }, { 3, 4 } });
			using (var form = new Form())
			{
				form.Controls.Add(grid);
				form.Show();
				var selecting = new Ui.GridInteraction.SelectableGrid { PressedButtons = MouseButtons.Right };
				var cell = new CellReference(grid, new GridPosition(1, 1));
				selecting.OnMouseDown(cell, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
				Assert.Same(grid, MainWindow.Editor.Get(selecting, "activeGrid"));
				selecting.OnMouseUp(cell, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
				Assert.Null(MainWindow.Editor.Get(selecting, "activeGrid"));
			}
		}
	}
}

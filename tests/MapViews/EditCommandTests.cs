using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App.Graphing.Data;
using SollaBex.Core.Metadata;
using Tests.MainWindow;
using Xunit;
using static Tests.DataModel.TestProject;

namespace Tests.MapViews
{
	/// <summary>
	/// The map views' edit commands in the main window, as the window hands its Edit menu's items
	/// and value prompts to ChartBridge (RefreshPanels): a map of bytes "map" at 0x100, 4 by 3,
	/// range 0 to 255, shown in compare mode (the commands edit the modified dump).
	/// </summary>
	[Collection("Main window")]
	public class EditCommandTests
	{
		private const int Address = 0x100;

		private static Editor Open(byte[] dump)
		{
			MapData map = MapTree.TreeTests.Series("map", Address, 4, 3);
			map.Minimum = 0;
			map.Maximum = 255;
			var editor = new Editor(dump, map);
			editor.Canvas.ApplyChange(Record(editor.Presenter.Controlled.Project, "map"), true);
			var compare = (ToolStripItem)Editor.Get(editor.Window, "overlayState");
			Start.StartTests.Run(() => { compare.PerformClick(); return System.Threading.Tasks.Task.FromResult(true); }, box => box.DialogResult = DialogResult.No);
			return editor;
		}

		private static byte[] NewDump()
		{
			var dump = new byte[4096];
			for (int i = 0; i < 12; i++)
				dump[Address + i] = (byte)(100 + i);
			return dump;
		}

		private static double[,] Cells(Editor editor)
		{
			var target = editor.Presenter.Controlled.Project.GetActions().GetTarget();
			var cells = new double[3, 4];
			for (int i = 0; i < 12; i++)
				cells[i / 4, i % 4] = target[Address + i];
			return cells;
		}

		/// <summary>
		/// Selects the table's block from the first cell to the last (column, row), as a click on
		/// the first and a Shift+click on the last do (Mono's grid takes the key state from the
		/// display, so the other cells are marked and the grid's selection event raised as its
		/// Shift+click raises it).
		/// </summary>
		internal static void SelectBlock(Editor editor, Point firstCell, Point lastCell)
		{
			DataGridView grid = ((MatrixEditor.MatrixGridPanel)Editor.Get(editor.Window, "tabStripModel")).Grid;
			Point first = Middle(grid.GetCellDisplayRectangle(firstCell.X, firstCell.Y, false));
			Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, first.X, first.Y, 0));
			Call(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, first.X, first.Y, 0));
			for (int row = firstCell.Y; row <= lastCell.Y; row++)
				for (int column = firstCell.X; column <= lastCell.X; column++)
					grid[column, row].Selected = true;
			Call(grid, "OnSelectionChanged", EventArgs.Empty);
		}

		private static Point Middle(Rectangle cell) => new Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2);

		private static void Call(Control control, string method, EventArgs e) =>
			control.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(control, new object[] { e });

		/// <summary>Clicks the window's menu item; where it asks for a value, types it into the prompt and confirms it.</summary>
		internal static void Command(Editor editor, string item, string prompt = null, string value = null)
		{
			((ToolStripItem)Editor.Get(editor.Window, item)).PerformClick();
			if (prompt == null)
				return;
			var form = (Form)Editor.Get(editor.Window, prompt);
			Assert.True(form.Visible);
			((TextBox)Editor.Get(form, "valueTextBox")).Text = value;
			((Button)Editor.Get(form, "okButton")).PerformClick();
			Assert.False(form.Visible);
		}

		[Fact]
		public void TheToolStripsSymbolsRunTheCommandsTheyName()
		{
			using (Editor editor = Open(NewDump()))
			{
				var strip = (ToolStrip)Editor.Get(editor.Window, "toolBar");
				SelectBlock(editor, new Point(0, 0), new Point(0, 0));
				foreach (var (symbol, prompt) in new[] { ("+", "panelTarget"), ("*", "formTarget"), ("=", "contentTarget") })
				{
					strip.Items.Cast<ToolStripItem>().Single(item => item.Text == symbol).PerformClick();
					var form = (Form)Editor.Get(editor.Window, prompt);
					Assert.True(form.Visible, symbol);
					form.Hide();
				}
			}
		}

		[Fact]
		public void SetAddMultiplyFillAndInterpolateChangeExactlyTheSelectedCells()
		{
			using (Editor editor = Open(NewDump()))
			{
				// The block of columns 1 and 2 in rows 0 and 1: set, add, then change by a
				// percentage of the original dump's values (101, 102, 105, 106).
				SelectBlock(editor, new Point(1, 0), new Point(2, 1));
				Command(editor, "flyoutState", "contentTarget", "50");
				Assert.Equal(new double[,] { { 100, 50, 50, 103 }, { 104, 50, 50, 107 }, { 108, 109, 110, 111 } }, Cells(editor));
				Command(editor, "badgeState", "panelTarget", "20");
				Assert.Equal(new double[,] { { 100, 70, 70, 103 }, { 104, 70, 70, 107 }, { 108, 109, 110, 111 } }, Cells(editor));
				Command(editor, "watermarkState", "formTarget", "20");
				Assert.Equal(new double[,] { { 100, 121, 122, 103 }, { 104, 126, 127, 107 }, { 108, 109, 110, 111 } }, Cells(editor));
				// Adding and the percentage stop at the map's range.
				Command(editor, "badgeState", "panelTarget", "200");
				Assert.Equal(new double[,] { { 100, 255, 255, 103 }, { 104, 255, 255, 107 }, { 108, 109, 110, 111 } }, Cells(editor));
				Command(editor, "watermarkState", "formTarget", "-200");
				Assert.Equal(new double[,] { { 100, 0, 0, 103 }, { 104, 0, 0, 107 }, { 108, 109, 110, 111 } }, Cells(editor));

				// Fill: the block of columns 0 and 1 in rows 1 and 2 takes its first value; the
				// cells edited above outside it stay.
				SelectBlock(editor, new Point(0, 1), new Point(1, 2));
				Command(editor, "panelCache");
				Assert.Equal(new double[,] { { 100, 0, 0, 103 }, { 104, 104, 0, 107 }, { 104, 104, 110, 111 } }, Cells(editor));
				// Interpolate: the first two rows run between the block's corners again.
				SelectBlock(editor, new Point(0, 0), new Point(3, 1));
				Command(editor, "commandTarget");
				Assert.Equal(new double[,] { { 100, 101, 102, 103 }, { 104, 105, 106, 107 }, { 104, 104, 110, 111 } }, Cells(editor));
				// The table shows the dump's values.
				var table = (MatrixEditor.MatrixGridPanel)Editor.Get(editor.Window, "tabStripModel");
				Assert.Equal("105", table.Grid[1, 1].Value);

				// The table's copy item puts the selected block's values on the clipboard (under
				// the format name the program hides: its placeholder).
				SelectBlock(editor, new Point(1, 1), new Point(2, 2));
				table.copyValuesMenuItem.PerformClick();
				var copied = (ClipboardTransfer.ClipboardPayload)Clipboard.GetData(Localization3.StringTable.GetFormatName(205316));
				Assert.Equal(PasteModes.ChunkKind.Background, copied.Format);
				Assert.Equal(new double[,] { { 105, 106 }, { 104, 110 } }, Tests.DataModel.TestProject.Values((App.Graphing.Matrices.MatrixWrapper)copied.Data));

				// The Edit menu's paste puts the copied block into the selected cells (the payload
				// put under the paste's format names, which differ from the copy's as placeholders).
				var data = new DataObject();
				data.SetData(Localization3.StringTable.GetFormatName(205346), copied);
				data.SetData(Localization3.StringTable.GetFormatName(205376), copied);
				Clipboard.SetDataObject(data);
				SelectBlock(editor, new Point(2, 0), new Point(3, 1));
				Command(editor, "fillState");
				Assert.Equal(new double[,] { { 100, 101, 105, 106 }, { 104, 105, 104, 110 }, { 104, 104, 110, 111 } }, Cells(editor));

				// A fill of one row takes the row's first value too.
				SelectBlock(editor, new Point(0, 2), new Point(3, 2));
				Command(editor, "panelCache");
				Assert.Equal(new double[,] { { 100, 101, 105, 106 }, { 104, 105, 104, 110 }, { 104, 104, 104, 104 } }, Cells(editor));
			}
		}
	}
}

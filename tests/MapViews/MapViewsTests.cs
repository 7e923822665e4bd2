using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Graphing.Bindings;
using App.Graphing.Data;
using App.Graphing.Matrices;
using App.Graphing.ProjectModels;
using App.Graphing.Selections;
using Charting;
using ControlRegistry;
using DeviceMessages;
using MatrixEditor;
using SlimDX;
using SlimDX.Direct3D9;
using SollaBex.Core.Metadata;
using Xunit;
using static Tests.DataModel.TestProject;
using Editor3D = App.Graphing.Plotting.MatrixEditor;
using SelectionRegistry = App.Controls.Selection.ControlRegistry2;
using DragRegistry = DragEditing.ControlRegistry2;

namespace Tests.MapViews
{
	/// <summary>
	/// The table, the 2D view and the 3D view of one map of a project made in memory, shown in a
	/// window and joined as ChartBridge joins them: each view in the selection, drag-edit and
	/// address registries (BindControl), the selected map's axes, matrices, format, address and
	/// range pushed into each (ApplyControlStates), and a view's edit written into the dump and
	/// pushed to the other two (HandleViewUpdate). ChartBridge itself cannot be made under Mono:
	/// its constructor takes the 3D panel form, a FentaNia.DockableForm.
	/// </summary>
	internal sealed class Views : IDisposable
	{
		public readonly Form Window = new Form { ClientSize = new Size(900, 700) };
		public readonly MatrixGridPanel Table = new MatrixGridPanel { Bounds = new Rectangle(0, 0, 400, 300) };
		public readonly AddressRulerControl Ruler = new AddressRulerControl { Bounds = new Rectangle(0, 300, 465, 275) };
		public readonly Editor3D Editor = new Editor3D { Bounds = new Rectangle(420, 0, 400, 300) };
		public readonly SelectionRegistry Selections = new SelectionRegistry();
		public readonly DragRegistry Drags = new DragRegistry();
		public readonly ControlCollection Offsets = new ControlCollection();
		public readonly DocumentModel2 Model;
		public readonly PageNavigator Map;
		public MapPresenter Presenter;

		public Views(byte[] dump, MapData map)
		{
			Model = new DocumentModel2(Open(dump, map));
			Map = Record(Model, map.Name);
			Window.Controls.Add(Table);
			Window.Controls.Add(Ruler);
			Window.Controls.Add(Editor);
			foreach (ControlEntry view in All)
			{
				Selections.AddControl(view);
				Drags.AddControl(view);
				Offsets.AddControl(view);
			}
			Drags.Action += edited =>
			{
				Presenter.UpdateLocation(((ControlEntry)edited).ModifierMatrix);
				Push(edited as ControlEntry);
			};
			Window.Show();
			Application.DoEvents();
			Push(null);
		}

		public ControlEntry[] All => new ControlEntry[] { Table, Ruler, Editor };

		/// <summary>
		/// A fresh presenter of the map, its values pushed into every view but the given one.
		/// </summary>
		public void Push(ControlEntry except)
		{
			Presenter = new MapPresenter(Model, Map);
			foreach (ControlEntry view in All.Where(view => view != except))
			{
				view.AxisX = Map.Page;
				view.AxisY = Map.PendingPage;
				view.OriginalMatrix = Presenter.GetLocation();
				view.ModifierMatrix = Presenter.GetCurrentLocation();
				view.FormatAdapter = Map.GetFormatCode();
				view.AddressOffset = Map.Address;
				view.EditMode = true;
				view.Minimum = Map.GetScale();
				view.Maximum = Map.GetOffset();
				view.Render();
			}
		}

		public double[,] Dump() => Tests.DataModel.TestProject.Values(new MapPresenter(Model, Map).GetCurrentLocation());

		public void Dispose() => Window.Dispose();
	}

	public class MapViewsTests
	{
		private const int Address = 0x20;

		// A 4 by 3 map of bytes at 0x20 with a range of 0 to 225; its X axis values lie at 0x10
		// and its Y axis values at 0x18, both in the dump.
		private static Views Open()
		{
			var dump = new byte[0x40];
			new byte[] { 10, 20, 30, 40 }.CopyTo(dump, 0x10);
			new byte[] { 1, 2, 3 }.CopyTo(dump, 0x18);
			new byte[] { 100, 101, 102, 103, 104, 105, 106, 107, 108, 109, 110, 111 }.CopyTo(dump, Address);
			DataFormat format = Format(DataType.Byte);
			MapData map = Map("map", Address, 4, 3, format);
			map.Minimum = 0;
			map.Maximum = 225;
			map.XAxis = new AxisData { Size = 4, IsSourceDump = true, Address = 0x10, Format = format };
			map.YAxis = new AxisData { Size = 3, IsSourceDump = true, Address = 0x18, Format = format };
			return new Views(dump, map);
		}

		private static void Call(Control control, string method, EventArgs e)
		{
			control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
		}

		internal static MouseEventArgs Mouse(MouseButtons button, Point point) => new MouseEventArgs(button, 1, point.X, point.Y, 0);

		// The 2D view puts every cell of the map in one strip between its left and right
		// margins (50 and 15 pixels); this is the middle of the given cell.
		internal static Point CellInRuler(AddressRulerControl ruler, int column, int row)
		{
			float cellWidth = (ruler.Width - 65) / 12f;
			return new Point(50 + (int)((row * 4 + column + 0.5f) * cellWidth), ruler.Height / 2);
		}

		private static double[,] Values(MatrixWrapper matrix) => Tests.DataModel.TestProject.Values(matrix);

		[Fact]
		public void SelectingAMapShowsItsValuesInTheTableAndItsAddressesInThe2DView()
		{
			using (Views views = Open())
			{
				DataGridView grid = views.Table.Grid;
				Assert.Equal(4, grid.ColumnCount);
				Assert.Equal(3, grid.RowCount);
				Assert.Equal("100", grid[0, 0].Value);
				Assert.Equal("107", grid[3, 1].Value);
				Assert.Equal("111", grid[3, 2].Value);
				Assert.Equal(new[] { "10", "20", "30", "40" }, grid.Columns.Cast<DataGridViewColumn>().Select(column => column.HeaderText));
				Assert.Equal("3", grid.Rows[2].HeaderCell.Value);

				DumpViewCursors.ControlInvokerBase cursor = views.Ruler.GetHandler();
				Assert.Equal(Address, cursor.BaseOffset);
				// Outside edit mode a click moves the cursor; the address shown is the cell's.
				views.Ruler.EditMode = false;
				Call(views.Ruler, "OnMouseClick", Mouse(MouseButtons.Left, CellInRuler(views.Ruler, 2, 1)));
				Assert.Equal(Address + 6, cursor.CurrentOffset);
			}
		}

		[Fact]
		public void TheArrowKeysAtTheEndsOfThe2DViewMoveItsAddressByOneCell()
		{
			using (Views views = Open())
			{
				// Outside edit mode, Left on the first cell moves the view one cell back and
				// Right on the last one cell forward; the cursor stays on the end cell.
				AddressRulerControl ruler = views.Ruler;
				ruler.EditMode = false;
				Call(ruler, "OnMouseClick", Mouse(MouseButtons.Left, CellInRuler(ruler, 0, 0)));
				Call(ruler, "OnKeyDown", new KeyEventArgs(Keys.Left));
				Assert.Equal(Address - 1, ruler.AddressOffset);
				Assert.Equal(new Point(0, 0), ruler.CurrentCursorPosition);

				Call(ruler, "OnMouseClick", Mouse(MouseButtons.Left, CellInRuler(ruler, 3, 2)));
				Call(ruler, "OnKeyDown", new KeyEventArgs(Keys.Right));
				Assert.Equal(Address, ruler.AddressOffset);
				Assert.Equal(new Point(3, 2), ruler.CurrentCursorPosition);
			}
		}

		[Fact]
		public void SelectingCellsInOneViewSelectsThemInTheOthers()
		{
			using (Views views = Open())
			{
				// A click on a cell of the table.
				DataGridView grid = views.Table.Grid;
				Rectangle cell = grid.GetCellDisplayRectangle(2, 1, false);
				Point point = new Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2);
				Call(grid, "OnMouseDown", Mouse(MouseButtons.Left, point));
				Call(grid, "OnMouseUp", Mouse(MouseButtons.Left, point));

				Assert.Equal(new[] { new Point(2, 1) }, views.Table.Selection.ToArray());
				Assert.Same(views.Table.Selection, views.Ruler.Selection);
				Assert.Same(views.Table.Selection, views.Editor.Selection);
				Assert.Same(views.Table.Selection, views.Selections.GetCurrentSelection());

				// In edit mode a dragged rectangle in the 2D view selects the points inside it: here
				// the first row's four cells, whose values are drawn between 147 and 150 pixels.
				AddressRulerControl ruler = views.Ruler;
				ruler.Focus();
				Application.DoEvents();
				Call(ruler, "OnMouseDown", Mouse(MouseButtons.Left, new Point(CellInRuler(ruler, 0, 0).X, 100)));
				Call(ruler, "OnMouseUp", Mouse(MouseButtons.Left, new Point(CellInRuler(ruler, 3, 0).X, 160)));

				Point[] firstRow = { new Point(0, 0), new Point(1, 0), new Point(2, 0), new Point(3, 0) };
				Assert.Equal(firstRow, ruler.Selection.ToArray());
				Assert.Equal(firstRow, views.Editor.Selection.ToArray());
				Assert.Equal(firstRow, views.Table.Selection.ToArray());
				Assert.Equal(4, views.Table.Grid.SelectedCells.Count);
			}
		}

		[Fact]
		public void ADragEditInThe2DViewChangesTheSelectedCellsInTheDumpAndShowsInTheOtherViews()
		{
			using (Views views = Open())
			{
				AddressRulerControl ruler = views.Ruler;
				ruler.Selection = new PointCollection(new[] { new Point(0, 0), new Point(3, 2) });
				ruler.Focus();
				Application.DoEvents();
				Assert.True(ruler.Focused);
				// Shift with a press starts a value drag; 30 pixels up over the 225 pixel plot (275
				// less the margins of 25 above and below) with a range of 225 raise the selected
				// cells by 30, so a point follows the pointer.
				Call(ruler, "OnKeyDown", new KeyEventArgs(Keys.ShiftKey | Keys.Shift));
				Call(ruler, "OnMouseDown", Mouse(MouseButtons.Left, new Point(200, 150)));
				Call(ruler, "OnMouseMove", Mouse(MouseButtons.Left, new Point(200, 120)));
				Call(ruler, "OnMouseUp", Mouse(MouseButtons.Left, new Point(200, 120)));

				var expected = new double[,] { { 130, 101, 102, 103 }, { 104, 105, 106, 107 }, { 108, 109, 110, 141 } };
				Assert.Equal(expected, views.Dump());
				Assert.Equal(expected, Tests.DataModel.TestProject.Values(views.Editor.ModifierMatrix));
				Assert.Equal("130", views.Table.Grid[0, 0].Value);
				Assert.Equal("141", views.Table.Grid[3, 2].Value);
			}
		}

		[Fact]
		public void ATypedEditInTheTableChangesTheDumpAndShowsInTheOtherViews()
		{
			using (Views views = Open())
			{
				views.Table.Grid[2, 1].Value = "77";

				Assert.Equal(77, views.Dump()[1, 2]);
				Assert.Equal(77, views.Ruler.ModifierMatrix[1, 2]);
				Assert.Equal(77, views.Editor.ModifierMatrix[1, 2]);
				Assert.Equal(105, views.Dump()[1, 1]);

				// Text that is no number changes nothing and the shown value comes back.
				views.Table.Grid[0, 0].Value = "abc";
				Assert.Equal("100", views.Table.Grid[0, 0].Value);
				Assert.Equal(100, views.Dump()[0, 0]);
			}
		}

		[Fact]
		public void The2DViewsMenuSetsTheStartAddressAndTheAxisAddressesAtTheCursor()
		{
			using (Views views = Open())
			{
				AddressRulerControl ruler = views.Ruler;
				ruler.EditMode = false;
				int axisChanges = 0;
				ruler.AxisChanged += (sender, e) => axisChanges++;
				Call(ruler, "OnMouseClick", Mouse(MouseButtons.Left, CellInRuler(ruler, 1, 1)));

				((ToolStripItem)ruler.SelectItem).PerformClick();
				((ToolStripItem)ruler.ReplaceItem).PerformClick();
				Assert.Equal(Address + 5, ((DeviceRecord)views.Map.Page).Address);
				Assert.Equal(Address + 5, ((DeviceRecord)views.Map.PendingPage).Address);
				Assert.Equal(2, axisChanges);

				// The start-address item moves the view to the cell, and the other views follow.
				ruler.ContextMenuStrip.Items[2].PerformClick();
				Assert.Equal(Address + 5, ruler.AddressOffset);
				Assert.Equal(Address + 5, views.Table.AddressOffset);
				Assert.Equal(Address + 5, views.Editor.AddressOffset);
				Assert.Equal(Address + 5, views.Offsets.AddressOffset);
			}
		}

		[Fact]
		public void A3DPickAtAPointSelectsTheCellUnderIt()
		{
			using (Views views = Open())
			{
				Editor3D editor = views.Editor;
				editor.Scene.GetModel().UpdateView();
				Device device = editor.Scene.GetDevice();
				Matrix transform = Matrix.Multiply(Matrix.Multiply(device.GetTransform(TransformState.World), device.GetTransform(TransformState.View)), device.GetTransform(TransformState.Projection));
				// The terrain spans 32 units in X over the 4 columns and 32 in Z over the 3 rows,
				// and 32 in height over the range 0 to 225: cell (2, 1) holds 106.
				Vector3 cell = new Vector3(2 * 8f, 106 * 32f / 225f - 0.1f, 1 * 32f / 3f);
				Vector3 screen = Vector3.Project(cell, 0, 0, editor.Width, editor.Height, 0, 1, transform);
				var point = new Point((int)Math.Round(screen.X), (int)Math.Round(screen.Y));
				Assert.InRange(point.X, 0, editor.Width);
				Assert.InRange(point.Y, 0, editor.Height);

				Call(editor, "OnMouseDown", Mouse(MouseButtons.Left, point));
				Call(editor, "OnMouseUp", Mouse(MouseButtons.Left, point));

				Assert.Equal(new[] { new Point(2, 1) }, editor.Selection.ToArray());
				Assert.Equal(new[] { new Point(2, 1) }, views.Table.Selection.ToArray());
				Assert.True(views.Table.Grid[2, 1].Selected);
				Assert.Equal(new[] { new Point(2, 1) }, views.Ruler.Selection.ToArray());
			}
		}

		[Fact]
		public void TheThreeViewsAreArrangedSplitOrInTabsAndTheBridgeLearnsWhichAreShown()
		{
			using (Views views = Open())
			{
				var panel = new Panel { Dock = DockStyle.Fill };
				views.Window.Controls.Add(panel);
				var host = new App.Docking.DockPanelHost(views.Table, views.Ruler, views.Editor);
				host.SetDockPanel(panel);
				int changes = 0;
				host.ObjectChanged += (sender, e) => changes++;

				host.ShowSplitLayout();
				Assert.IsType<LayoutBuilders.SplitLayoutBuilder>(panel.Controls[0]);
				var split = (SplitContainer)panel.Controls[0].Controls[0];
				Assert.Same(views.Ruler, split.Panel2.Controls[0]);
				var top = (SplitContainer)split.Panel1.Controls[0];
				Assert.Same(views.Table, top.Panel1.Controls[0]);
				Assert.Same(views.Editor, top.Panel2.Controls[0]);
				Assert.True(host.Controlled.GetPanel1Visible() && host.Controlled.GetPanel2Visible() && host.Controlled.GetStacked());

				// In tabs only the table's tab is shown at first; the 2D view's switch brings its tab
				// to the front and marks it active.
				host.UpdateLayout();
				Assert.IsType<TabbedLayouts.TabbedLayout>(panel.Controls[0]);
				Assert.True(host.Controlled.GetPanel1Visible());
				Assert.False(host.Controlled.GetPanel2Visible() || host.Controlled.GetStacked());
				int before = changes;

				host.SetActive(true);
				Assert.False(host.Controlled.GetPanel1Visible() || host.Controlled.GetStacked());
				Assert.True(host.Controlled.GetPanel2Visible());
				Assert.True(views.Ruler.GetActive());
				Assert.True(changes > before);
			}
		}
	}
}

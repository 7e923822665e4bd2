using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using App.Graphing.Formatting;
using App.Graphing.Matrices;
using App.Graphing.Selections;
using Contexts;
using DiffViewer;
using Docking.Items;
using MapViewKeys;
using Events.Picking;
using Items3;
using MapCallbacks;
using Ui.EditEvents;

namespace MatrixEditor
{
	/// <summary>
	/// The table view of the selected map: one row per Y-axis value, one column per X-axis value,
	/// each cell the map's value there (the modified dump's, or the original's when there is no
	/// modified one), coloured where it differs from the original. Selected cells are kept in step
	/// with the other views through Selection and SelectionChanged; in edit mode a typed value is
	/// written into ModifierMatrix and handed on through DragEdit. Built on a plain DataGridView.
	/// The menu items are filled into the main window's command groups, which act on them.
	/// </summary>
	public class MatrixGridPanel : UserControl, ControlEntry
	{
		private readonly DataGridView grid;
		private bool updating;
		private MatrixWrapper originalMatrix;
		private MatrixWrapper modifierMatrix;
		private PointCollection selection;
		private bool editMode;
		private DiffColorSettings colors;

		public CheckableMenuItem printMenuItem;
		public CheckableMenuItem exportMenuItem;
		public CheckableMenuItem pasteMenuItem;
		public CheckableMenuItem undoMenuItem;
		public CheckableMenuItem formatMenuItem;
		public CheckableMenuItem precisionMenuItem;
		public CheckableMenuItem copyValuesMenuItem;
		public CheckableMenuItem pasteValuesMenuItem;
		public CheckableMenuItem cutMenuItem;
		public CheckableMenuItem helpMenuItem;

		public MatrixGridPanel()
		{
			grid = new DataGridView
			{
				Dock = DockStyle.Fill,
				AllowUserToAddRows = false,
				AllowUserToDeleteRows = false,
				AllowUserToResizeRows = false,
				SelectionMode = DataGridViewSelectionMode.CellSelect,
				MultiSelect = true,
				ReadOnly = true,
				RowHeadersWidth = 60
			};
			grid.SelectionChanged += OnGridSelectionChanged;
			grid.CellValueChanged += OnCellValueChanged;
			Controls.Add(grid);

			printMenuItem = new CheckableMenuItem { AutoSize = true, Text = "Add value..." };
			exportMenuItem = new CheckableMenuItem { AutoSize = true, Text = "Change by percent..." };
			pasteMenuItem = new CheckableMenuItem { AutoSize = true, Text = "Set value..." };
			undoMenuItem = new CheckableMenuItem { AutoSize = true, Text = "Restore original" };
			formatMenuItem = new CheckableMenuItem { AutoSize = true, Text = "Copy difference" };
			precisionMenuItem = new CheckableMenuItem { AutoSize = true, Text = "Copy change in percent" };
			copyValuesMenuItem = new CheckableMenuItem { AutoSize = true, Text = "Copy" };
			pasteValuesMenuItem = new CheckableMenuItem { AutoSize = true, Text = "Paste" };
			cutMenuItem = new CheckableMenuItem { AutoSize = true, Text = "Compare" };
			helpMenuItem = new CheckableMenuItem { AutoSize = true, Text = "Properties..." };
			// Like the 2D view's edit item, this one toggles itself; the edit mode it stands for
			// comes back through EditMode.
			cutMenuItem.CheckOnClick = true;
			helpMenuItem.Enabled = false;
			ContextMenuStrip menu = new ContextMenuStrip();
			menu.Items.AddRange(new ToolStripItem[]
			{
				cutMenuItem, new ToolStripSeparator(), copyValuesMenuItem, pasteValuesMenuItem, formatMenuItem,
				precisionMenuItem, new ToolStripSeparator(), exportMenuItem, printMenuItem, pasteMenuItem,
				undoMenuItem, new ToolStripSeparator(), helpMenuItem
			});
			grid.ContextMenuStrip = menu;
		}

		public ControlKey Type => ControlKey.MatrixGrid;

		public MatrixWrapper OriginalMatrix
		{
			get => originalMatrix;
			set => originalMatrix = value;
		}

		public MatrixWrapper ModifierMatrix
		{
			get => modifierMatrix;
			set => modifierMatrix = value;
		}

		public Axis AxisX { get; set; }

		public Axis AxisY { get; set; }

		public string MapUnits { get; set; }

		public DataFormatAdapter FormatAdapter { get; set; }

		public double Minimum { get; set; }

		public double Maximum { get; set; }

		public int AddressOffset { get; set; }

		public Point CurrentCursorPosition { get; set; }

		public List<TreeNodeInfo> HighlightMaps { get; set; }

		/// <summary>
		/// Cells can be typed into only in edit mode.
		/// </summary>
		public bool EditMode
		{
			get => editMode;
			set
			{
				editMode = value;
				grid.ReadOnly = !value;
			}
		}

		/// <summary>
		/// The selected cells as points (X the column, Y the row). Setting it selects them in the
		/// table without raising SelectionChanged.
		/// </summary>
		public PointCollection Selection
		{
			get => selection;
			set
			{
				selection = value;
				ShowSelection();
			}
		}

		/// <summary>
		/// The value shown: the modified matrix when there is one, else the original.
		/// </summary>
		public MatrixWrapper View => modifierMatrix ?? originalMatrix;

		public DataGridView Grid => grid;

		public event InvokeCallback SelectionChanged;
		public event DragEditHandler DragEdit;
		public event EventHandler OffsetChanged;
		public event EventHandler AxisChanged;
		public event EventHandler ZoomChanged;
		public event ControlCallback MapSelected;

		/// <summary>
		/// The difference colours from the options (ChartBridge.DetachHandlers).
		/// </summary>
		public void SetDiffColors(DiffColorSettings settings)
		{
			colors = settings;
			Render();
		}

		/// <summary>
		/// Fills the table from the current matrices and axes, then selects Selection again.
		/// </summary>
		public void Render()
		{
			MatrixWrapper matrix = View;
			updating = true;
			try
			{
				if (matrix == null)
				{
					grid.Rows.Clear();
					grid.Columns.Clear();
					return;
				}
				int rows = matrix.GetRowCount();
				int columns = matrix.Columns;
				if (grid.ColumnCount != columns)
				{
					grid.Rows.Clear();
					grid.Columns.Clear();
					for (int column = 0; column < columns; column++)
					{
						grid.Columns.Add(new DataGridViewTextBoxColumn { SortMode = DataGridViewColumnSortMode.NotSortable, Width = 56 });
					}
				}
				if (grid.RowCount != rows)
				{
					grid.Rows.Clear();
					if (rows > 0)
						grid.Rows.Add(rows);
				}
				if (colors != null)
				{
					grid.DefaultCellStyle.BackColor = colors.BackColor;
					grid.DefaultCellStyle.ForeColor = colors.ForeColor;
					grid.DefaultCellStyle.SelectionBackColor = colors.SelectionColor;
				}
				for (int column = 0; column < columns; column++)
				{
					grid.Columns[column].HeaderText = AxisX != null && column < AxisX.Size ? AxisX[column] : column.ToString(CultureInfo.CurrentCulture);
				}
				bool compare = originalMatrix != null && modifierMatrix != null;
				for (int row = 0; row < rows; row++)
				{
					grid.Rows[row].HeaderCell.Value = AxisY != null && row < AxisY.Size ? AxisY[row] : row.ToString(CultureInfo.CurrentCulture);
					for (int column = 0; column < columns; column++)
					{
						DataGridViewCell cell = grid[column, row];
						cell.Value = FormatValue(matrix[row, column]);
						double difference = compare ? modifierMatrix[row, column] - originalMatrix[row, column] : 0d;
						if (colors != null && difference > 0d)
							cell.Style.BackColor = colors.DifferenceHigherColor;
						else if (colors != null && difference < 0d)
							cell.Style.BackColor = colors.DifferenceLowerColor;
						else
							cell.Style.BackColor = Color.Empty;
					}
				}
				ShowSelectionCore();
			}
			finally
			{
				updating = false;
			}
		}

		private string FormatValue(double value)
		{
			int precision = FormatAdapter != null ? FormatAdapter.Precision : 0;
			return value.ToString("F" + precision, CultureInfo.CurrentCulture);
		}

		private static bool TryParse(string text, out double value)
		{
			return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value)
				|| double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		}

		private void ShowSelection()
		{
			updating = true;
			try
			{
				ShowSelectionCore();
			}
			finally
			{
				updating = false;
			}
		}

		private void ShowSelectionCore()
		{
			grid.ClearSelection();
			if (selection == null)
				return;
			foreach (Point point in selection)
			{
				if (point.Y >= 0 && point.Y < grid.RowCount && point.X >= 0 && point.X < grid.ColumnCount)
					grid[point.X, point.Y].Selected = true;
			}
		}

		private void OnGridSelectionChanged(object sender, EventArgs e)
		{
			if (updating)
				return;
			PointCollection points = new PointCollection();
			foreach (DataGridViewCell cell in grid.SelectedCells)
			{
				points.AddPoint(new Point(cell.ColumnIndex, cell.RowIndex));
			}
			selection = points.Count() > 0 ? points : null;
			if (SelectionChanged != null)
				SelectionChanged(this, selection);
		}

		/// <summary>
		/// A typed value goes into the modified matrix and out through DragEdit; text that is not
		/// a number puts the shown value back.
		/// </summary>
		private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (updating || e.RowIndex < 0 || e.ColumnIndex < 0 || modifierMatrix == null)
				return;
			DataGridViewCell cell = grid[e.ColumnIndex, e.RowIndex];
			double value;
			if (!editMode || !TryParse(Convert.ToString(cell.Value, CultureInfo.CurrentCulture), out value))
			{
				updating = true;
				cell.Value = FormatValue(modifierMatrix[e.RowIndex, e.ColumnIndex]);
				updating = false;
				return;
			}
			modifierMatrix[e.RowIndex, e.ColumnIndex] = value;
			if (DragEdit != null)
				DragEdit(this, modifierMatrix);
		}
	}
}

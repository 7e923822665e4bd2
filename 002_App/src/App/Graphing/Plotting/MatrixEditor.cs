using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using App.Graphing.Formatting;
using App.Graphing.Matrices;
using App.Graphing.Selections;
using App.Graphing.Styling;
using Camera;
using Contexts;
using Docking.Items;
using MapViewKeys;
using Events.Picking;
using Items3;
using MapCallbacks;
using Rendering2;
using Rendering3;
using SlimDX;
using SlimDX.Direct3D9;
using Styles;
using TerrainViewer;
using Ui.EditEvents;

namespace App.Graphing.Plotting
{
	/// <summary>
	/// The 3D view of the selected map: the map's values as a terrain over its two axes
	/// (TerrainView) with the axis grid (GridOverlayRenderer), drawn through SceneRenderer. A
	/// click picks the cell under the pointer and makes it the selection; a drag turns the camera,
	/// or in edit mode raises or lowers the selected cells and hands the matrix on through
	/// DragEdit; the wheel moves the camera nearer or farther. The menu items are filled into the
	/// main window's command groups, which act on them.
	/// </summary>
	public class MatrixEditor : UserControl, ControlEntry
	{
		private readonly SceneRenderer scene;
		private TerrainView terrain;
		private ViewerSettings style = new ViewerSettings();
		private PointCollection selection;
		private Point pressPoint;
		private Point lastPoint;
		private bool pressed;
		private bool dragged;

		public CheckableMenuItem PrintItem;
		public CheckableMenuItem RefreshItem;
		public CheckableMenuItem ExportItem;
		public CheckableMenuItem UnderlineItem;
		public CheckableMenuItem EditItem;
		public CheckableMenuItem QuitItem;

		public MatrixEditor()
		{
			SetStyle(ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint | ControlStyles.Selectable, true);
			PrintItem = new CheckableMenuItem();
			RefreshItem = new CheckableMenuItem();
			ExportItem = new CheckableMenuItem();
			UnderlineItem = new CheckableMenuItem();
			EditItem = new CheckableMenuItem();
			QuitItem = new CheckableMenuItem();
			// The edit toggle and the disabled last item match the 2D view's menu.
			EditItem.CheckOnClick = true;
			QuitItem.Enabled = false;
			ContextMenuStrip = new ContextMenuStrip();
			ContextMenuStrip.Items.AddRange(new ToolStripItem[]
			{
				EditItem, new ToolStripSeparator(), RefreshItem, PrintItem, ExportItem, UnderlineItem,
				new ToolStripSeparator(), QuitItem
			});
			scene = new SceneRenderer(this);
			ViewCamera camera = scene.GetModel();
			camera.SetTarget(new Vector3(16f, 8f, 16f));
			camera.SetDistance(55f);
			camera.SetAzimuth(-2.3f);
			camera.SetElevation(0.6f);
		}

		public ControlKey Type => ControlKey.MatrixEditor;

		public MatrixWrapper OriginalMatrix { get; set; }

		public MatrixWrapper ModifierMatrix { get; set; }

		public Axis AxisX { get; set; }

		public Axis AxisY { get; set; }

		public string MapUnits { get; set; }

		public DataFormatAdapter FormatAdapter { get; set; }

		public bool EditMode { get; set; }

		public double Minimum { get; set; }

		public double Maximum { get; set; }

		public int AddressOffset { get; set; }

		public Point CurrentCursorPosition { get; set; }

		public List<TreeNodeInfo> HighlightMaps { get; set; }

		public PointCollection Selection
		{
			get => selection;
			set
			{
				selection = value;
				Render();
			}
		}

		/// <summary>
		/// The values drawn: the modified matrix when there is one, else the original.
		/// </summary>
		public MatrixWrapper View => ModifierMatrix ?? OriginalMatrix;

		internal SceneRenderer Scene => scene;

		public event InvokeCallback SelectionChanged;
		public event DragEditHandler DragEdit;
		public event EventHandler OffsetChanged;
		public event EventHandler AxisChanged;
		public event EventHandler ZoomChanged;
		public event ControlCallback MapSelected;

		/// <summary>
		/// Takes the 3D colours, sensitivities and info flags from the options.
		/// </summary>
		public void SetStyle2(ViewerSettings settings)
		{
			style = settings ?? new ViewerSettings();
			scene.BackColor = new Color4(style.BackColor);
			Render();
		}

		public void Render()
		{
			Invalidate();
		}

		private void GetHeightRange(MatrixWrapper matrix, out double minimum, out double maximum)
		{
			minimum = Minimum;
			maximum = Maximum;
			if (maximum > minimum)
				return;
			// Without a usable range the terrain spans the values themselves.
			matrix.GetBounds(out minimum, out maximum);
			if (maximum <= minimum)
				maximum = minimum + 1d;
		}

		private void Configure(TerrainView view, MatrixWrapper matrix)
		{
			double minimum;
			double maximum;
			GetHeightRange(matrix, out minimum, out maximum);
			view.MinHeight = minimum;
			view.MaxHeight = maximum;
			view.IsWireframe = !EditMode;
			view.LineColor = style.LinesColor;
			view.HeightMap = matrix;
			if (selection == null)
				return;
			foreach (Point point in selection)
			{
				view.SetVertexColor(point.X, point.Y, new Color4(style.SelectionColor));
			}
		}

		/// <summary>
		/// Queues this frame's terrain and grid on the scene; the scene draws and drops them.
		/// </summary>
		private void BuildScene()
		{
			MatrixWrapper matrix = View;
			if (matrix == null || matrix.GetRowCount() < 2 || matrix.Columns < 2)
			{
				terrain = null;
				return;
			}
			terrain = scene.CreateHandle();
			Configure(terrain, matrix);
			GridOverlayRenderer overlay = scene.EnumerateItems();
			// The overlay spreads its rows along X, where the terrain puts the map's columns.
			overlay.Rows = AxisX;
			overlay.Columns = AxisY;
			double minimum;
			double maximum;
			GetHeightRange(matrix, out minimum, out maximum);
			// The overlay labels its lowest level with RangeEnd, where the terrain draws the minimum.
			overlay.RangeStart = maximum;
			overlay.RangeEnd = minimum;
			overlay.AxisColor = style.AxisBorderColor;
			overlay.GridColor = style.AxisInnerColor;
			overlay.TextColor = style.AxisTextColor;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			BuildScene();
			scene.RenderFrame();
			base.OnPaint(e);
		}

		/// <summary>
		/// The cell whose terrain point lies under the given client point, or null when the ray
		/// from the camera through it meets no terrain.
		/// </summary>
		public Point? PickCell(Point location)
		{
			MatrixWrapper matrix = View;
			if (matrix == null || matrix.GetRowCount() < 2 || matrix.Columns < 2 || Width <= 0 || Height <= 0)
				return null;
			TerrainView view = new TerrainView(scene);
			Configure(view, matrix);
			scene.GetModel().UpdateView();
			Device device = scene.GetDevice();
			Matrix transform = Matrix.Multiply(Matrix.Multiply(device.GetTransform(TransformState.World), device.GetTransform(TransformState.View)), device.GetTransform(TransformState.Projection));
			Vector3 near = Vector3.Unproject(new Vector3(location.X, location.Y, 0f), 0f, 0f, Width, Height, 0f, 1f, transform);
			Vector3 far = Vector3.Unproject(new Vector3(location.X, location.Y, 1f), 0f, 0f, Width, Height, 0f, 1f, transform);
			CellStyle cell = view.ComputeFlowDirection(near, far);
			if (!cell.GetEnabled())
				return null;
			return new Point(cell.Column, cell.Row);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			if (e.Button == MouseButtons.Left)
			{
				pressed = true;
				dragged = false;
				pressPoint = e.Location;
				lastPoint = e.Location;
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (pressed && (dragged || Math.Abs(e.X - pressPoint.X) + Math.Abs(e.Y - pressPoint.Y) > 3))
			{
				dragged = true;
				int dx = e.X - lastPoint.X;
				int dy = e.Y - lastPoint.Y;
				lastPoint = e.Location;
				if (EditMode && selection != null && ModifierMatrix != null)
				{
					RaiseSelected(-dy);
				}
				else
				{
					ViewCamera camera = scene.GetModel();
					float step = style.RotationSensivity / 1000f;
					camera.SetAzimuth(camera.GetAzimuth() + dx * step);
					camera.SetElevation(Math.Max(0.05f, Math.Min(1.5f, camera.GetElevation() + dy * step)));
				}
				Invalidate();
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (pressed && e.Button == MouseButtons.Left)
			{
				pressed = false;
				if (dragged)
				{
					if (EditMode && selection != null && ModifierMatrix != null && DragEdit != null)
						DragEdit(this, ModifierMatrix);
				}
				else
				{
					Point? cell = PickCell(e.Location);
					if (cell.HasValue)
					{
						selection = new PointCollection(new[] { cell.Value });
						if (SelectionChanged != null)
							SelectionChanged(this, selection);
						Invalidate();
					}
				}
			}
			base.OnMouseUp(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			ViewCamera camera = scene.GetModel();
			camera.SetDistance(Math.Max(5f, camera.GetDistance() - e.Delta / 40f));
			Invalidate();
			base.OnMouseWheel(e);
		}

		/// <summary>
		/// Moves the selected cells by the given number of pixels of upward drag, scaled by the
		/// editing sensitivity and kept within Minimum and Maximum.
		/// </summary>
		private void RaiseSelected(int pixels)
		{
			double minimum;
			double maximum;
			GetHeightRange(ModifierMatrix, out minimum, out maximum);
			double delta = pixels * (maximum - minimum) / Math.Max(1, Height) * style.EditingSensivity / 10d;
			foreach (Point point in selection)
			{
				double value = ModifierMatrix[point.Y, point.X] + delta;
				ModifierMatrix[point.Y, point.X] = Math.Max(minimum, Math.Min(maximum, value));
			}
		}
	}
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SlimDX;
using App.Graphing.Formatting;
using App.Graphing.Matrices;
using App.Graphing.Selections;
using App.Grid5;
using Addressing;
using Contexts;
using Events.Picking;
using Geometry5;
using Items3;
using MapCallbacks;
using QuadRendering;
using Rendering5;
using Shaders;
using Ui.EditEvents;

namespace Charting
{
	public partial class AddressRulerControl
	{
		// The view's events over the handler fields its other parts raise.

		event InvokeCallback global::Selection.IRenderable.SelectionChanged
		{
			// Every event here keeps its handlers in the field its accessors name, and the other
			// parts invoke that field. The field names differ from the event names, so check here
			// before raising one. This event is explicit, so it is reachable only through a
			// Selection.IRenderable reference.
			add { cache = CombineDelegates(cache, value); }
			remove { cache = RemoveDelegate(cache, value); }
		}

		public event DragEditHandler DragEdit
		{
			add { pendingState = CombineDelegates(pendingState, value); }
			remove { pendingState = RemoveDelegate(pendingState, value); }
		}

		public event EventHandler OffsetChanged
		{
			add { context = CombineDelegates(context, value); }
			remove { context = RemoveDelegate(context, value); }
		}

		public event EventHandler AxisChanged
		{
			add { commandTarget = CombineDelegates(commandTarget, value); }
			remove { commandTarget = RemoveDelegate(commandTarget, value); }
		}

		public event EventHandler ZoomChanged
		{
			add { axisChangedHandler = CombineDelegates(axisChangedHandler, value); }
			remove { axisChangedHandler = RemoveDelegate(axisChangedHandler, value); }
		}

		public event ControlCallback MapSelected
		{
			add { binding = CombineDelegates(binding, value); }
			remove { binding = RemoveDelegate(binding, value); }
		}

		private void AdjustAxisY(int delta) => ChangeVisibleRows(delta);

		private void PaintCell(Point location) => UpdateHoveredCell(location);

		private void SelectCells(Point start, Point end) => SelectPointsInRange(start, end);

		// Base-class calls that the other parts route through helpers.
		private void RaiseDoubleClick(object a, EventArgs e) => base.OnDoubleClick(e);
		private void RaiseGotFocus(object a, EventArgs e) => base.OnGotFocus(e);
		private void RaiseLostFocus(object a, EventArgs e) => base.OnLostFocus(e);
		/// <summary>
		/// Calls the virtual OnKeyDown, so an override in this class runs; HandleKeyDown below goes
		/// straight to the base.
		/// </summary>
		private void RaiseKeyDown(object a, KeyEventArgs e) => OnKeyDown(e);
		private void HandleKeyDown(object a, KeyEventArgs e) => base.OnKeyDown(e);
		private void RaiseKeyUp(object a, KeyEventArgs e) => base.OnKeyUp(e);
		private void RaiseLeave(object a, EventArgs e) => base.OnLeave(e);
		private void RaiseMouseClick(object a, MouseEventArgs e) => base.OnMouseClick(e);
		private void RaiseMouseDown(object a, MouseEventArgs e) => base.OnMouseDown(e);
		private void RaiseMouseMove(object a, MouseEventArgs e) => base.OnMouseMove(e);
		private void RaiseMouseUp(object a, MouseEventArgs e) => base.OnMouseUp(e);
		private void RaisePaint(object a, PaintEventArgs e) => base.OnPaint(e);
		/// <summary>
		/// True when the base class handled the key.
		/// </summary>
		private bool ProcessDialogKeyInput(object a, Keys keyData) => base.ProcessDialogKey(keyData);

		/// <summary>
		/// Ignores its argument and does nothing.
		/// </summary>
		internal static void InitializeLayout(object a) { }
		internal static void ResetState() => Diagnostics2.Bootstrapper.Initialize();
		/// <summary>
		/// inherit is false, so attributes on overridden base methods are not seen. The relays from
		/// here on cast their object arguments: a wrong type throws InvalidCastException, and a
		/// null target throws NullReferenceException.
		/// </summary>
		internal static bool IsMapEditorControl(MethodInfo a) => a.GetCustomAttributes(typeof(StartupMarkerAttribute), false).Length > 0;
		/// <summary>
		/// Exceptions from the invoked method arrive wrapped in TargetInvocationException.
		/// </summary>
		internal static object InvokeMethod(object a, object b, object[] c) => ((MethodInfo)a).Invoke(b, c);
		internal static void InvokeCallback(object a, object b, object c) => ((InvokeCallback)a)(b, (PointCollection)c);
		internal static void NotifyMapCenterChanged(object a, TreeNodeInfo b, Point c) => ((MapDragger)a)(b, c);
		internal static void NotifyMapChanged(object a, TreeNodeInfo b) => ((ControlCallback)a)(b);
		internal static void InvokeReload(object a) => ((AddressRulerControl)a).RefreshItems();
		internal static object InvokeGetState(object a) => ((AddressRulerControl)a).GetHost();
		internal static void InvokeApplyRequest(object a, object b) => ((AddressRulerControl)a).SetHost((MapEntity)b);

		internal static object GetCurrentPlot(object a) => ((DirectXText.TextRenderer)a).CreateTextureHandle();
		internal static void AddPoint(object a, PointF b, Color4 c) => ((VertexBatchRenderer)a).AddVertex(b, c);
		internal static void DrawPoint(object a, PointF b, Color4 c) => ((VertexBatchRenderer)a).AppendVertex(b, c);
		internal static object GetSelectedPoint(object a) => ((DirectXText.TextRenderer)a).CreateBufferHandle();
		internal static void SetZoom(object a, float b) => ((QuadRenderer)a).Size = b;
		internal static void SetBackColor(object a, Color4 b) => ((QuadRenderer)a).BackColor = b;
		internal static Color4 GetBackColor(object a) => ((QuadRenderer)a).BackColor;
		internal static void ApplyColor(object a, Color4 b) => ((QuadRenderer)a).BorderColor = b;
		internal static void MovePoint(object a, PointF b) => ((QuadRenderer)a).Position = b;
		internal static object GetSelection(object a) => ((DirectXText.TextRenderer)a).CreateLineBuffer();
		internal static void StartDrag(object a, PointF b) => ((GaugeBar)a).SetTopLeft(b);
		internal static void UpdateDrag(object a, PointF b) => ((GaugeBar)a).SetBottomRight(b);
		internal static void SetHighlight(object a, Color4 b) => ((GaugeBar)a).SetColor(b);
		internal static object GetDataSource(object a) => ((DirectXText.TextRenderer)a).CreateShaderProgram();
		internal static void DrawLine(object a, PointF b, PointF c, Color4 d) => ((VertexBatcher)a).AddLine(b, c, d);
		internal static void Reposition(object a) => ((DirectXText.TextRenderer)a).RenderFrame();
		internal static bool HasPendingUpdate(object a) => ((Models2.OverlayLabel)a).IsHovered();

		internal static Color GetGridColor(object a) => ((GridColorScheme)a).GridColor;
		internal static Color GetAxisTextColor(object a) => ((GridColorScheme)a).AxisTextColor;
		internal static Color GetOriginalColor(object a) => ((GridColorScheme)a).OriginalColor;
		internal static Color GetHighModifiedColor(object a) => ((GridColorScheme)a).HighModifiedColor;
		internal static Color GetLowModifiedColor(object a) => ((GridColorScheme)a).LowModifiedColor;
		internal static Color GetSelectionPointsColor(object a) => ((GridColorScheme)a).SelectionPointsColor;
		internal static Color GetFocusedPointColor(object a) => ((GridColorScheme)a).FocusedPointColor;
		internal static Color GetDefaultColor(object a) => ((GridColorScheme)a).GetTextColor();
		internal static bool HasSelection(object a) => ((GridColorScheme)a).GetShowGrid();

		/// <summary>
		/// Pixel coordinates relative to the client area of the control that raised the event.
		/// </summary>
		internal static int GetMouseX(object a) => ((MouseEventArgs)a).X;
		internal static int GetMouseY(object a) => ((MouseEventArgs)a).Y;
		internal static MouseButtons GetMouseButton(object a) => ((MouseEventArgs)a).Button;
		/// <summary>
		/// KeyCode has the modifier bits stripped; Shift and Control are read separately.
		/// </summary>
		internal static Keys GetKeyCode(object a) => ((KeyEventArgs)a).KeyCode;
		internal static bool IsShiftDown(object a) => ((KeyEventArgs)a).Shift;
		internal static bool IsControlDown(object a) => ((KeyEventArgs)a).Control;
		internal static Cursor GetArrowCursor() => Cursors.Arrow;
		/// <summary>
		/// The up-down resize cursor.
		/// </summary>
		internal static Cursor GetResizeCursor() => Cursors.SizeNS;
		internal static void SetCursor(object a, Cursor b) => ((Control)a).Cursor = b;
		internal static bool IsFocused(object a) => ((Control)a).Focused;
		/// <summary>
		/// False when the control cannot take focus, for example when it is hidden or disabled.
		/// </summary>
		internal static bool TakeFocus(object a) => ((Control)a).Focus();
		internal static Rectangle GetClientBounds(object a) => ((Control)a).ClientRectangle;
		internal static Graphics GetGraphics(object a) => ((PaintEventArgs)a).Graphics;
		internal static void DrawFocusFrame(object a, Rectangle b) => ControlPaint.DrawFocusRectangle((Graphics)a, b);
		/// <summary>
		/// b must be the window the tooltip was shown for.
		/// </summary>
		internal static void HideTooltip(object a, object b) => ((ToolTip)a).Hide((IWin32Window)b);

		/// <summary>
		/// False once the points are exhausted; the enumerator still needs DisposeResource
		/// afterwards.
		/// </summary>
		internal static bool AdvanceEnumerator(object a) => ((IEnumerator<Point>)a).MoveNext();
		internal static void DisposeResource(object a) => ((IDisposable)a).Dispose();
		internal static bool ContainsPoint(object a, Point b) => ((PointCollection)a).ContainsPoint(b);
		internal static Point GetPoint(object a, int b) => ((PointCollection)a)[b];
		internal static void SetOrigin(object a, Point b) => ((PointCollection)a).AddPoint(b);
		internal static void SetCellValue(object a, int b, int c, double d) => ((MatrixWrapper)a)[b, c] = d;
		internal static string GetItemAt(object a, int b) => ((Axis)a)[b];
		internal static void RemoveItemAt(object a, int b) => ((Axis)a).SetSize(b);
		/// <summary>
		/// Math.Abs(int.MinValue) throws OverflowException, since +2147483648 does not fit an int.
		/// </summary>
		internal static int GetAbsoluteValue(int a) => Math.Abs(a);
		internal static bool IsSigned(object a) => ((DataFormatAdapter)a).Signed;
		internal static double GetNumericValue(object a) => ((DataFormatAdapter)a).Maximum;
	}
}

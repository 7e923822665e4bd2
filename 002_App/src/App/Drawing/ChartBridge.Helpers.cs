using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SplitLayouts;
using App.Docking;
using App.Graphing;
using App.Graphing.Addressing;
using App.Graphing.Bindings;
using App.Graphing.Data;
using App.Graphing.Formatting;
using App.Graphing.Matrices;
using App.Graphing.ProjectModels;
using App.Graphing.Projects;
using App.Graphing.Selections;
using App.MapTree;
using App.Toggling;
using SollaBex.Mod.Installer;
using MapRecordAdapters;
using App.Pages;
using Addressing;
using App.Addressing;
using Attachments;
using Bounds2;
using ClipboardOperations;
using ClipboardTransfer;
using Contexts;
using Contexts2;
using ControlRegistry;
using DialogControls;
using DocumentViewer;
using Dragging;
using DumpDiffView;
using MapViewKeys;
using FileBuffers;
using Items3;
using MapCallbacks;
using MapMenus;
using Mapping.Offsets;
using KeyedMapViews;
using Ui.Bindings;
using ValueEncoding2;
using ClickableControls;
using DragEditableViews;
using PasteModes;
using SelectionRegistry = App.Controls.Selection.ControlRegistry2;
using DragRegistry = DragEditing.ControlRegistry2;

namespace App.Drawing
{
	/// <summary>
	/// Members the other parts use: the presenter of the selected map
	/// (cacheKey), the selection the edit commands act on (cachedRegion), the ObjectChanged event
	/// and its cached empty handler, the other names of the registries and of the refresh, the
	/// closures of the edit commands, and the helpers that reach the editor presenter, the tree
	/// and the views.
	/// </summary>
	public partial class ChartBridge
	{
		private static EventHandler sharedEventHandler;

		private EventHandler sizeChangedHandler;

		private object cacheKey;

		private object cachedRegion;

		private bool enabled;

		/// <summary>
		/// Raised when the bridge holds a new presenter for the selected map, so the project
		/// presenter's view follows it.
		/// </summary>
		public event EventHandler ObjectChanged
		{
			add { sizeChangedHandler = (EventHandler)Delegate.Combine(sizeChangedHandler, value); }
			remove { sizeChangedHandler = (EventHandler)Delegate.Remove(sizeChangedHandler, value); }
		}

		/// <summary>
		/// Rebuilds the presenter of the selected map, pushes it to the three views and tells the
		/// listeners. The other names are the ones its callers use.
		/// </summary>
		public void Redraw()
		{
			RefreshPresenter();
			if (sizeChangedHandler != null)
				sizeChangedHandler(this, EventArgs.Empty);
		}

		public void RedrawViews() => Redraw();

		public void RefreshView() => Redraw();

		public void Refresh() => Redraw();

		/// <summary>
		/// Alt+Enter: the arrangement of the three views is built again from the options.
		/// </summary>
		public void ReflowLayout() => Layout.Synchronize();

		private SelectionRegistry GetDispatcher() => GetSelectionRegistry();
		private void SetDispatcher(SelectionRegistry value) => SetSelectionRegistry(value);
		private DragRegistry GetResolver() => GetDragRegistry();
		private void SetResolver(DragRegistry value) => SetDragRegistry(value);
		private ControlCollection GetContext() => GetControlCollection();
		private void SetContext(ControlCollection value) => SetControlCollection(value);

		// The obfuscator's always-true predicate, as OverlayLabel.IsEnabled.
		private static bool IsEnabled() => true;

		private object GetSession() => GetNextItem(Parent);

		/// <summary>
		/// An edit command on a view that does not show the modified dump asks to show it first
		/// (DocumentPresenter.PromptSave) instead of editing.
		/// </summary>
		private void FlushPending() => Parent.PromptSave();

		/// <summary>
		/// Pastes the clipboard into the selected block of the given copy of the original values,
		/// in the clipboard's mode (replace, add, percent) against those original values; the cells
		/// outside the block take the current values, so only the block changes.
		/// </summary>
		private void PaintRegion(MatrixWrapper matrix, int row, int column, int rows, int columns)
		{
			MatrixWrapper current = (MatrixWrapper)GetContent(cacheKey);
			MatrixWrapper pasted = ClipboardHelper.PasteFromClipboard(new MatrixWrapper((ArrayMatrices.ArrayMatrix)ComputeLayout(GetValue(matrix), row, column, rows, columns)));
			for (int r = 0; r < matrix.GetRowCount(); r++)
			{
				for (int c = 0; c < matrix.Columns; c++)
				{
					bool inBlock = pasted != null && r >= row && r - row < Math.Min(rows, pasted.GetRowCount()) && c >= column && c - column < Math.Min(columns, pasted.Columns);
					matrix[r, c] = inBlock ? pasted[r - row, c - column] : current[r, c];
				}
			}
		}

		/// <summary>
		/// The four corner values of the block in the current values, in the order the contour
		/// generator reads them: top left, top right, bottom left, bottom right.
		/// </summary>
		private ReadContext GetCorners(Rectangle rect)
		{
			MatrixWrapper values = (MatrixWrapper)GetContent(cacheKey);
			return new ReadContext
			{
				Left = values[rect.Top, rect.Left],
				Top = values[rect.Top, rect.Right],
				Right = values[rect.Bottom, rect.Left],
				Bottom = values[rect.Bottom, rect.Right]
			};
		}

		#region Closures of the edit commands

		/// <summary>
		/// Interpolate: the selected block takes the bilinear blend of its four corner values.
		/// </summary>
		private class LayoutRecalculation
		{
			public ChartBridge owner;
			public ValueEncoder encoder;
			public PageNavigator map;
			public Rectangle rect;

			public void Run()
			{
				encoder.FillGridCells(map, rect.Y, rect.X, rect.Height + 1, rect.Width + 1, owner.GetCorners(rect), new ContourGenerator());
			}
		}

		/// <summary>
		/// Fill: every cell of the selected block takes the value of its top left cell.
		/// </summary>
		private class BoundsRefresh
		{
			public ChartBridge owner;
			public ValueEncoder encoder;
			public PageNavigator map;
			public Rectangle rect;

			public void Run()
			{
				ReadContext corners = owner.GetCorners(rect);
				corners.Top = corners.Left;
				corners.Right = corners.Left;
				corners.Bottom = corners.Left;
				encoder.FillGridCells(map, rect.Y, rect.X, rect.Height + 1, rect.Width + 1, corners, new ContourGenerator());
			}
		}

		/// <summary>
		/// Interpolate across: every row of the selected block takes the blend between the two
		/// end values of the block's top row.
		/// </summary>
		internal class LayoutState
		{
			public ChartBridge agv;
			public ValueEncoder ed;
			public PageNavigator map;
			public Rectangle rect;

			public void agw()
			{
				ReadContext corners = agv.GetCorners(rect);
				corners.Right = corners.Left;
				corners.Bottom = corners.Top;
				ed.FillGridCells(map, rect.Y, rect.X, rect.Height + 1, rect.Width + 1, corners, new ContourGenerator());
			}
		}

		/// <summary>
		/// Paste: the prepared matrix is written into the dump.
		/// </summary>
		internal class PaintState
		{
			public ChartBridge agx;
			public MatrixWrapper m;

			public void agy()
			{
				ApplyMatrix(agx.cacheKey, m);
			}
		}

		/// <summary>
		/// Set: the selected cells take the typed value.
		/// </summary>
		internal class BoolProbes
		{
			public ChartBridge agz;
			public double val;

			public void aha()
			{
				agz.RenderPoints(val);
			}
		}

		/// <summary>
		/// Multiply: the selected cells change by the typed percentage, kept within the map's
		/// range.
		/// </summary>
		private class DialogState
		{
			public ChartBridge Owner;
			public double val;

			public void Forward()
			{
				Owner.RenderPointsWithScale(val);
			}
		}

		/// <summary>
		/// Add: the typed value is added to the selected cells, kept within the map's range.
		/// </summary>
		private class AlternateForwarder
		{
			public ChartBridge Owner;
			public double val;

			public void Forward()
			{
				Owner.RenderPointsCompact(val);
			}
		}

		#endregion

		#region Helpers

		// The editor presenter and what hangs off it.
		internal static object GetFirstItem(object a) => ((DocumentPresenter)a).Canvas;
		internal static object GetCurrentItem(object a) => ((DocumentPresenter)a).Model;
		internal static object GetNextItem(object a) => ((DocumentPresenter)a).History;
		internal static object GetControlled(object a) => ((DocumentPresenter)a).Controlled;
		internal static bool ContainsItem(object a, object b) => ((DocumentPresenter)a).CanHandle((PageNavigator)b);
		internal static void RefreshState(object a) => ((DocumentPresenter)a).UpdateTitle();
		internal static bool IsVisible(object a) => ((ProjectPresenter)a).GetVisible();

		// The map document: its tree, its dumps and its model.
		internal static object GetMaps(object a) => ((MapDocumentNode)a).Maps;
		internal static object GetStorage(object a) => ((MapDocumentNode)a).Storage;
		internal static object GetController(object a) => ((MapDocumentNode)a).Controlled;
		internal static object GetControlledTarget(object a) => ((AttachableBehavior)a).Controlled;
		internal static object GetDefaultValue(object a) => ((DocumentModel2)a).GetActions();
		internal static object GetCurrentState(object a) => ((ObjectLink)a).GetTarget();
		internal static object GetRoot(object a) => ((BufferedFile)a).GetData();
		internal static object ReadSnapshot(object a) => ((PageEditor)a).GetModel();
		internal static void AttachHandler(object a, object b) => ((EditableTreeView)a).HighlightLinked((ObjectLink)b);

		/// <summary>
		/// A new map at the 2D view's address, defined in the map dialog (null without a project).
		/// </summary>
		internal static object HitTest(object a, object b, int c) => ((PageEditor)a).CreateChild((Charting.AddressRulerControl)b, c);

		// The map panel (DiffNodeController) of the selected map.
		internal static object GetOwner(object a) => ((DiffNodeController)a).Controlled;
		internal static object GetChildren(object a) => ((DiffNodeController)a).PageControl;
		internal static object GetSelection(object a) => ((DiffNodeController)a).PendingPageControl;
		internal static object GetParent(object a) => ((DiffNodeController)a).FormatBinding;
		internal static object GetAddress(object a) => ((DiffNodeController)a).Address;
		internal static object ResolveAddress(object a) => ((DiffNodeController)a).Controlled;
		internal static void AddTreeNode(object a, object b) => ((DiffNodeController)a).Node = (TreeNode)b;
		internal static void Reset(object a) => ((DiffNodeController)a).RefreshAll();
		internal static object GetOwnerControl(object a) => ((BoundControl)a).Controlled;
		internal static void CloseControl(object a) => ((BoundControl)a).RefreshView();
		internal static object GetHostControl(object a) => ((ToggleBinding)a).Controlled;
		internal static long GetValue2(object a) => ((ScrollSync.ScrollSyncGroup)a).Value;
		internal static void SetValue(object a, int b) => ((ScrollSync.ScrollSyncGroup)a).Value = b;

		// The selected map. Its scale is the low end of its value range and its offset the
		// high end (DiffNodeController.ApplyFormatLimits).
		internal static int GetPort(object a) => ((DataRecord)a).Address;
		internal static object GetLabel(object a) => ((DataRecord)a).GetFormatCode();
		internal static object GetSelectedItem(object a) => ((PageNavigator)a).Page;
		internal static string GetName(object a) => ((DataRecord)a).Name;
		internal static string GetMapName(object a) => ((DataRecord)a).Name;
		internal static string ReadCurrent(object a) => ((DataRecord)a).GetTitle();
		internal static double GetOffset(object a) => ((MapRecordAdapter)a).GetScale();
		internal static double GetScale(object a) => ((MapRecordAdapter)a).GetOffset();
		internal static void SetDisplayOffset(object a, double b) => ((MapRecordAdapter)a).SetScale(b);
		internal static void SetValueAt(object a, double b) => ((MapRecordAdapter)a).SetOffset(b);
		internal static void AddItem(object a, object b) => ((PageNavigator)a).Page = (Axis)b;
		internal static void RemoveItem(object a, object b) => ((PageNavigator)a).PendingPage = (Axis)b;
		internal static int GetSize(object a) => ((Axis)a).Size;
		internal static int GetIndex(object a) => ((DataFormatAdapter)a).NumBytes;

		// The presenter of the selected map.
		internal static object GetElement(object a) => ((MapPresenter)a).GetLocation();
		internal static object GetContent(object a) => ((MapPresenter)a).GetCurrentLocation();
		internal static object GetMap(object a) => ((MapPresenter)a).Map;
		internal static void ApplyMatrix(object a, object b) => ((MapPresenter)a).UpdateLocation((MatrixWrapper)b);

		// The views.
		internal static void SetAxisX(object a, object b) => ((ControlEntry)a).AxisX = (Axis)b;
		internal static void SetAxisY(object a, object b) => ((ControlEntry)a).AxisY = (Axis)b;
		internal static void SetOriginalMatrix(object a, object b) => ((ControlEntry)a).OriginalMatrix = (MatrixWrapper)b;
		internal static void SetModifierMatrix(object a, object b) => ((ControlEntry)a).ModifierMatrix = (MatrixWrapper)b;
		internal static void SetFormatAdapter(object a, object b) => ((ControlEntry)a).FormatAdapter = (DataFormatAdapter)b;
		internal static void SetAddressOffset(object a, int b) => ((ControlEntry)a).AddressOffset = b;
		internal static void SetEditMode(object a, bool b) => ((ControlEntry)a).EditMode = b;
		internal static void SetMinimum(object a, double b) => ((ControlEntry)a).Minimum = b;
		internal static void SetMaximum(object a, double b) => ((ControlEntry)a).Maximum = b;
		internal static void SetMapUnits(object a, string b) => ((ControlEntry)a).MapUnits = b;
		internal static void InvokeRender(object a) => ((ControlEntry)a).Render();
		internal static double GetMaximum(object a) => ((ControlEntry)a).Maximum;
		internal static double GetMinimum(object a) => ((ControlEntry)a).Minimum;
		internal static object GetAxisX(object a) => ((ControlEntry)a).AxisX;
		internal static object GetAxisY(object a) => ((ControlEntry)a).AxisY;
		internal static object GetView(object a) => ((ControlEntry)a).ModifierMatrix;
		internal static int GetAddressOffset(object a) => ((Control2)a).AddressOffset;
		internal static ControlKey GetElementType(object a) => ((IZoomable)a).Type;
		internal static object GetSelection2(object a) => ((global::Selection.IRenderable)a).Selection;
		internal static void AddAxisChangedHandler(object a, object b) => ((ControlEntry)a).AxisChanged += (EventHandler)b;
		internal static void AddZoomHandler(object a, object b) => ((ControlEntry)a).ZoomChanged += (EventHandler)b;
		internal static void AddMapSelectedHandler(object a, object b) => ((ControlEntry)a).MapSelected += (ControlCallback)b;
		internal static void AddPrimaryHandler(object a, object b) => ((Charting.AddressRulerControl)a).ValueChanged += (MapDragger)b;
		internal static void AddSecondaryEventHandler(object a, object b) => ((Charting.AddressRulerControl)a).Loaded += (EventHandler)b;
		internal static void AddTertiaryEventHandler(object a, object b) => ((Charting.AddressRulerControl)a).CellClicked += (EventHandler)b;
		internal static int GetAddress2(object a) => ((AddressEventArgs)a).Address;
		internal static void SetDataSource(object a, object b) => ((global::MatrixEditor.MatrixGridPanel)a).SetDiffColors((DiffViewer.DiffColorSettings)b);
		internal static void ApplyStyle(object a, object b) => ((Charting.AddressRulerControl)a).SetColorSource((App.Grid5.GridColorScheme)b);
		internal static void Initialize(object a, object b) => ((App.Graphing.Plotting.MatrixEditor)a).SetStyle2((App.Graphing.Styling.ViewerSettings)b);

		// The three registries.
		internal static void AddChildControl(object a, object b) => ((SelectionRegistry)a).AddControl((global::Selection.IRenderable)b);
		internal static void AddSecondaryControl(object a, object b) => ((DragRegistry)a).AddControl((DraggableControl)b);
		internal static void AddGroupControl(object a, object b) => ((ControlCollection)a).AddControl((Control2)b);
		internal static void RemoveChildControl(object a, object b) => ((SelectionRegistry)a).RemoveControl((global::Selection.IRenderable)b);
		internal static void RemoveSecondaryControl(object a, object b) => ((DragRegistry)a).RemoveControl((DraggableControl)b);
		internal static void RemoveGroupControl(object a, object b) => ((ControlCollection)a).RemoveControl((Control2)b);
		internal static object GetPrimaryItem(object a) => ((SelectionRegistry)a).GetCurrentSelection();
		internal static Rectangle GetBounds(object a) => ((PointCollection)a).GetBoundingRectangle();

		// The layout, the 3D panel form, the extension menu and the map popup.
		internal static void AttachToTarget(object a, object b) => ((DockPanelHost)a).AttachTo((SplitLayout)b);
		internal static void AddObjectChangedHandler(object a, object b) => ((DockPanelHost)a).ObjectChanged += (EventHandler)b;
		internal static object GetControlled2(object a) => ((DockPanelHost)a).Controlled;
		internal static bool IsConnected(object a) => ((SplitLayout)a).GetStacked();
		internal static bool CheckReady(object a) => ((SplitLayout)a).GetPanel2Visible();
		internal static bool HasChanges(object a) => ((SplitLayout)a).GetPanel1Visible();
		internal static void BindItem(object a, object b, object c) => ((GraphForm)a).BindProject((PageNavigator)b, (ProjectPresenter)c);
		internal static void ShowControl(object a) => ((Control)a).Show();
		internal static bool IsControlDisposed(object a) => ((Control)a).IsDisposed;
		internal static void InvalidateControl(object a) => ((Control)a).Invalidate();
		internal static void UpdateControl(object a) => ((Control)a).Update();
		internal static void FlushCache(object a) => ((ICanvas)a).Reset();
		internal static void RunPendingTask(object a) => ((ContextMenuBuilder)a).Close();
		internal static void ReleaseResources(object a) => ((ContextMenuBuilder)a).Close();

		// The typed-value commands and the project session.
		internal static void AppendText(object a, string b) => ((ControlManager)a).SetLabel(b);
		internal static object GetItems(object a) => ((ControlManager)a).GetPendingValue();
		internal static object FormatText(object a, object b) => string.Format((string)a, b);
		internal static object FormatMessage(object a, object b, object c) => string.Format((string)a, b, c);
		internal static void StopBackgroundWork() => Diagnostics2.Bootstrapper.Initialize();
		internal static void InvokeCallback(object a) => ((Action)a)();

		// Writes through the value encoder at one cell's address.
		internal static void ApplyScale(object a, int b, double c) => ((ValueEncoder)a).WriteValueBytes(b, c);
		internal static void SetViewport(object a, int b, double c, double d, double e) => ((ValueEncoder)a).WriteSweep(b, c, d, e);
		internal static void SelectIndex(object a, int b) => ((ValueEncoder)a).WriteAll(b);
		internal static bool MoveNextItem(object a) => ((IEnumerator<Point>)a).MoveNext();
		internal static void DisposeResource(object a) => ((IDisposable)a).Dispose();

		// Matrices for the clipboard.
		internal static object GetValue(object a) => ((MatrixWrapper)a).GetMatrix();

		/// <summary>
		/// The block of the given rows and columns from the given first row and column.
		/// </summary>
		internal static object ComputeLayout(object a, int row, int column, int rows, int columns)
		{
			Matrices2.MatrixBase source = (Matrices2.MatrixBase)a;
			ArrayMatrices.ArrayMatrix block = new ArrayMatrices.ArrayMatrix(rows, columns);
			for (int r = 0; r < rows; r++)
				for (int c = 0; c < columns; c++)
					block[r, c] = source[row + r, column + c];
			return block;
		}

		internal static object Remainder(object a, object b) => (Matrices2.MatrixBase)a % (Matrices2.MatrixBase)b;
		internal static object Subtract(object a, object b) => (Matrices2.MatrixBase)a - (Matrices2.MatrixBase)b;
		internal static object GetCount(object a) => new MatrixWrapper((Matrices2.MatrixBase)a);
		// The copy of the current values hands over the bare block (an ArrayMatrix); the others a MatrixWrapper.
		internal static void SetOwner(ChunkKind a, object b) => ClipboardHelper.CopyToClipboard(b as MatrixWrapper ?? new MatrixWrapper((Matrices2.MatrixBase)b), a);

		#endregion
	}
}

/*
 * Connects the chart's controls, such as the main view, the address ruler and the overview, to the
 * document presenter held in Parent. Controls are bound by key into a dictionary and registered
 * with the selection, drag and collection registries. BuildLayout then places the Main, Ruler and
 * Overview entries into a dock host, so those three must be bound first. Events from bound
 * controls flow back here: zoom and axis changes update the owner of the presenter's first item,
 * map selection applies a change to that item, and ruler events pass items to the binder or the
 * canvas. An activity flag brackets the map-selection update, and clearing it triggers a redraw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using App.Docking;
using DialogControls;
using Charting;
using Addressing;
using DocumentViewer;
using DumpDiffView;
using MapViewKeys;
using Contexts;
using MapMenus;
using App.Graphing.Data;
using App.Graphing.Bindings;
using App.Addressing;
using ControlGroups;
using MapCallbacks;
using ControlRegistry;
using Dragging;

namespace App.Drawing
{
	public partial class ChartBridge : Controllers.IController<MapPresenter>
	{
		#region CRegion Fields 

		private object pendingState;

		/// <summary>
		/// Bound controls keyed by role, with at most one entry per key because BindControl ignores
		/// a key already present. BuildLayout and RemoveControl2 index it directly, so a missing
		/// key throws KeyNotFoundException there.
		/// </summary>
		private Dictionary<ControlKey, ControlEntry> controls;

		private object layoutTarget;

		/// <summary>
		/// Replaced with a new builder from Parent on each BindControl call, and null until the
		/// first bind, which makes ApplyContextMenu do nothing.
		/// </summary>
		private object contextMenuBuilder;

		/// <summary>
		/// Receives items from ruler selection, ruler drag and UpdateTarget, each paired with the
		/// presenter's controlled object.
		/// </summary>
		private readonly object binder;

		/// <summary>
		/// Optional: when null, ruler colour changes are ignored.
		/// </summary>
		private readonly object canvas;

		/// <summary>
		/// Last map found under the ruler selection, or null when the hit test found none.
		/// </summary>
		private object hitItem;

		private object auxiliaryState;

		private object auxiliaryTarget;

		/// <summary>
		/// Read through GetIsActive; OnMapSelected sets it around its update of the first item.
		/// </summary>
		private bool isActive;

		private DocumentPresenter parent;

		private DockPanelHost layout;

		private CheckGroup checkGroup;

		private App.Controls.Selection.ControlRegistry2 selectionRegistry;

		private DragEditing.ControlRegistry2 dragRegistry;

		private ControlCollection controlCollection;

		private ControlManager primaryStyle;

		private ControlManager secondaryStyle;

		private ControlManager tertiaryStyle;

		private global::Controls2.ControlGroup firstGroup;

		private global::Controls2.ControlGroup secondGroup;

		private global::Controls2.ControlGroup thirdGroup;

		private global::Controls2.ControlGroup fourthGroup;

		private global::Controls2.ControlGroup fifthGroup;

		private LinkedTextControls.ControlGroup firstSharedGroup;

		private LinkedTextControls.ControlGroup secondSharedGroup;

		private LinkedTextControls.ControlGroup thirdSharedGroup;

		private LinkedTextControls.ControlGroup fourthSharedGroup;

		private global::Controls2.ControlGroup sixthGroup;

		private global::Controls2.ControlGroup seventhGroup;

		private global::Controls2.ControlGroup eighthGroup;

		private bool isPending;

		#endregion Fields

		#region CRegion Properties 

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool GetIsActive()
		{
			return isActive;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void SetIsActive(bool value)
		{
			isActive = value;
		}

		/// <summary>
		/// Source of the current item, controlled object and first item that the handlers below
		/// work on.
		/// </summary>
		public DocumentPresenter Parent
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return parent;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				parent = value;
			}
		}

		/// <summary>
		/// Set by BuildLayout; the private setter means the host is replaced only by rebuilding the
		/// layout.
		/// </summary>
		public DockPanelHost Layout
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return layout;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			private set
			{
				layout = value;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public CheckGroup GetEventSourceValue()
		{
			return checkGroup;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void SetEventSourceValue(CheckGroup value)
		{
			checkGroup = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private App.Controls.Selection.ControlRegistry2 GetSelectionRegistry()
		{
			return selectionRegistry;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void SetSelectionRegistry(App.Controls.Selection.ControlRegistry2 value)
		{
			selectionRegistry = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private DragEditing.ControlRegistry2 GetDragRegistry()
		{
			return dragRegistry;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void SetDragRegistry(DragEditing.ControlRegistry2 value)
		{
			dragRegistry = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private ControlCollection GetControlCollection()
		{
			return controlCollection;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void SetControlCollection(ControlCollection value)
		{
			controlCollection = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ControlManager GetPrimaryStyle()
		{
			return primaryStyle;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void SetPrimaryStyle(ControlManager value)
		{
			primaryStyle = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ControlManager GetSecondaryStyle()
		{
			return secondaryStyle;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void SetSecondaryStyle(ControlManager value)
		{
			secondaryStyle = value;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ControlManager GetTertiaryStyle()
		{
			return tertiaryStyle;
		}

		#endregion Properties

		#region CRegion Methods 

		/// <summary>
		/// Разрешить операции
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Activate()
		{
			SetIsActive(true);
		}

		/// <summary>
		/// Запретить операции
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Deactivate()
		{
			// Clearing the flag also redraws the views, so they show the state reached while
			// active.
			SetIsActive(false);
			RedrawViews();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void ApplyContextMenu()
		{
			// No builder exists until a control has been bound.
			if (contextMenuBuilder == null)
			{
				return;
			}

			// The builder's task runs only when CheckMapNode accepts it.
			if (!CheckMapNode(contextMenuBuilder))
			{
				return;
			}

			RunPendingTask(contextMenuBuilder);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void BuildLayout()
		{
			// Precondition: Main, Ruler and Overview were bound before this call. A missing key
			// throws KeyNotFoundException, and an entry that is not a Control reaches the host as
			// null through the as-cast.
			Layout = new DockPanelHost(controls[ControlKey.Main] as Control, controls[ControlKey.Ruler] as Control, controls[ControlKey.Overview] as Control);

			AttachToTarget(Layout, layoutTarget);

			AddObjectChangedHandler(Layout, new EventHandler(OnLayoutChanged));
		}

		/// <summary>
		/// Метод добавления элементов управления
		/// </summary>
		/// <param name="key">Тип элемента управления, добавляемого в группу</param>
		/// <param name="control">Элемент управления, добавляемого в группу</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void BindControl(ControlKey key, ControlEntry control)
		{
			// The builder is replaced on every call, even when the key below turns out to be a
			// duplicate.
			contextMenuBuilder = new ContextMenuBuilder(Parent);

			// A second bind of the same key is ignored, so its control is not registered or
			// subscribed twice.
			if (controls.ContainsKey(key))
				return;

			controls.Add(key, control);
			// The control is added to the selection, drag and collection registries in the same
			// order that RemoveControl2 removes it.
			AddChildControl(GetSelectionRegistry(), control);
			AddSecondaryControl(GetDragRegistry(), control);
			AddGroupControl(GetControlCollection(), control);
			AddAxisChangedHandler(control, new EventHandler(OnAxisChanged));
			AddZoomHandler(control, new EventHandler(OnZoomChanged));
			AddMapSelectedHandler(control, new ControlCallback(OnMapSelected));

			// Only the ruler gets the drag, release, selection, colour and resize handlers.
			if (key != ControlKey.Ruler)
				return;

			// The Ruler entry must be an AddressRulerControl: the two event subscriptions below
			// dereference the as-cast result, so any other type throws NullReferenceException.
			AddPrimaryHandler(control as AddressRulerControl, new MapDragger(OnRulerDragged));
			AddSecondaryEventHandler(control as AddressRulerControl, new EventHandler(OnRulerReleased));
			(control as AddressRulerControl).SelectionChanged += new EventHandler<AddressEventArgs>(OnRulerSelectionChanged);
			(control as AddressRulerControl).ColorChanged += new Action<MapEntity>(OnRulerColorChanged);
			AddTertiaryEventHandler(control as AddressRulerControl, new EventHandler(OnHostResized));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnRulerColorChanged(MapEntity entity)
		{
			// Show is given an empty Point?, so no position is passed with the entity.
			if (canvas == null)
				return;

			((ICanvas)canvas).Show(entity, new Point?());
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnRulerSelectionChanged(object sender, AddressEventArgs e)
		{
			// The field keeps the map defined at the address (the maps' editor opens the map
			// dialog), null when none was made; then the binder is not called.
			hitItem = HitTest(GetMaps(GetCurrentItem(Parent)), sender as AddressRulerControl, GetAddress2(e));

			if (hitItem == null)
				return;

			BindItem(binder, hitItem, GetControlled(Parent));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnRulerReleased(object sender, EventArgs e)
		{
			// Releasing the ruler frees the context-menu builder's resources; a fresh builder is
			// made on the next BindControl.
			ReleaseResources(contextMenuBuilder);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnRulerDragged(TreeNodeInfo info, System.Drawing.Point location)
		{
			// The dragged node's Kind, not the node itself, is handed to the binder.
			BindItem(binder, info.Kind, GetControlled(Parent));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void UpdateTarget(PageNavigator navigator)
		{
			BindItem(binder, navigator, GetControlled(Parent));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnMapSelected(TreeNodeInfo info)
		{
			// Nodes without a kind, or whose kind the presenter does not contain, are ignored and
			// nothing is activated.
			if (info.Kind == null)
				return;

			if (!ContainsItem(Parent, info.Kind))
				return;

			// The change is applied between Activate and Deactivate, so GetIsActive reads true
			// while the first item takes the change and the node, and the presenter refreshes.
			Activate();
			((DiffNodeController)GetFirstItem(Parent)).ApplyChange(info.Kind, true);
			AddTreeNode(GetFirstItem(Parent), info.Node);
			RefreshState(Parent);
			Deactivate();
			RedrawViews();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnZoomChanged(object sender, EventArgs e)
		{
			// The sender's maximum goes to SetValueAt and its minimum to SetDisplayOffset on the
			// first item's owner, and the item is reset only after both are set.
			SetValueAt(GetOwner(GetFirstItem(Parent)), GetMaximum(sender as ControlEntry));

			SetDisplayOffset(GetOwner(GetFirstItem(Parent)), GetMinimum(sender as ControlEntry));

			Reset(GetFirstItem(Parent));
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnAxisChanged(object sender, EventArgs e)
		{
			// Axis X is added to the owner and axis Y removed from it; only then are the first
			// item's children and selection closed.
			AddItem(GetOwner(GetFirstItem(Parent)), GetAxisX(sender as ControlEntry));

			RemoveItem(GetOwner(GetFirstItem(Parent)), GetAxisY(sender as ControlEntry));

			CloseControl(GetChildren(GetFirstItem(Parent)));

			CloseControl(GetSelection(GetFirstItem(Parent)));
		}

		/// <summary>
		/// Удалить элемент управления
		/// </summary>
		/// <param name="key">Тип элемента управления, удаляемого из группы</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void RemoveControl2(ControlKey key)
		{
			// Each step reads the entry through the indexer, so removing an unbound key throws
			// KeyNotFoundException before any registry changes.
			RemoveChildControl(GetSelectionRegistry(), controls[key]);
			RemoveSecondaryControl(GetDragRegistry(), controls[key]);
			RemoveGroupControl(GetControlCollection(), controls[key]);

			// The key is dropped last because the three registry removals above read the entry.
			// After removal the key can be bound again.
			controls.Remove(key);
		}

		#endregion Methods
	}
}

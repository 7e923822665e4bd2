/*
 * Builds the command and offset control groups for a chart bridge and connects each to a handler
 * on this class. The constructor creates every registry, manager and group, subscribes a handler
 * to each, and only then binds the form and canvas. Public getters expose the groups, and their
 * setters stay private, so only the constructor replaces them. The two layout handlers collect a
 * target, an encoder and a rectangle from the parent items and the selected points. They skip
 * inverted rectangles and otherwise run the action through the project session, then redraw.
 */
using System;
using System.Collections.Generic;

using MapViewKeys;
using App.Graphing;
using App.Graphing.Bindings;
using App.Graphing.Data;
using App.Graphing.Formatting;
using App.Graphing.Selections;
using ClickableControls;
using Dragging;

using ControlGroups;
using ControlRegistry;
using Contexts2;
using DialogControls;
using Localization3;
using ProjectWorkspace;
using ValueEncoding2;

using EventGroup = Controls2.ControlGroup;
using OffsetGroup = LinkedTextControls.ControlGroup;
using SelectionRegistry = App.Controls.Selection.ControlRegistry2;
using DragRegistry = DragEditing.ControlRegistry2;

namespace App.Drawing
{
	public partial class ChartBridge : Controllers.IController<MapPresenter>
	{
		/// <summary>
		/// Stores the value in tertiaryStyle, which the constructor then reads back through
		/// GetTertiaryStyle.
		/// </summary>
		private void SetLastState(ControlManager value)
		{
			tertiaryStyle = value;
		}

		public EventGroup GetCopyEvent()
		{
			return firstGroup;
		}

		private void SetCopyEvent(EventGroup value)
		{
			firstGroup = value;
		}

		public EventGroup GetCutEvent()
		{
			return secondGroup;
		}

		private void SetCutEvent(EventGroup value)
		{
			secondGroup = value;
		}

		public EventGroup GetSelectAllEvent()
		{
			return thirdGroup;
		}

		private void SetSelectAllEvent(EventGroup value)
		{
			thirdGroup = value;
		}

		public EventGroup GetUndoEvent()
		{
			return fourthGroup;
		}

		private void SetUndoEvent(EventGroup value)
		{
			fourthGroup = value;
		}

		/// <summary>
		/// The setter is private, so only this class can swap the Paste group.
		/// </summary>
		public EventGroup Paste
		{
			get
			{
				return fifthGroup;
			}
			private set
			{
				fifthGroup = value;
			}
		}

		public OffsetGroup GetSelectionRange()
		{
			return firstSharedGroup;
		}

		private void SetSelectionRange(OffsetGroup value)
		{
			firstSharedGroup = value;
		}

		public OffsetGroup GetCaretPosition()
		{
			return secondSharedGroup;
		}

		private void SetCaretPosition(OffsetGroup value)
		{
			secondSharedGroup = value;
		}

		public OffsetGroup GetScrollOffset()
		{
			return thirdSharedGroup;
		}

		private void SetScrollOffset(OffsetGroup value)
		{
			thirdSharedGroup = value;
		}

		public OffsetGroup GetViewport()
		{
			return fourthSharedGroup;
		}

		private void SetViewport(OffsetGroup value)
		{
			fourthSharedGroup = value;
		}

		public EventGroup GetRedoEvent()
		{
			return sixthGroup;
		}

		private void SetRedoEvent(EventGroup value)
		{
			sixthGroup = value;
		}

		public EventGroup GetDeleteEvent()
		{
			return eighthGroup;
		}

		private void SetDeleteEvent(EventGroup value)
		{
			eighthGroup = value;
		}

		public EventGroup GetFindEvent()
		{
			return seventhGroup;
		}

		private void SetFindEvent(EventGroup value)
		{
			seventhGroup = value;
		}

		public ChartBridge(GraphForm form, ICanvas canvas)
		{
			StopBackgroundWork();
			// If sharedEventHandler is already set, it is reused; otherwise IgnoreEvent is stored
			// there first. The assignment expression returns that same delegate for
			// sizeChangedHandler.
			sizeChangedHandler = ((sharedEventHandler != null) ? sharedEventHandler : (sharedEventHandler = IgnoreEvent));
			RegisterInstance(this);
			controls = new Dictionary<ControlKey, ControlEntry>();
			// Each setter must run before its getter is used to subscribe. Otherwise the getter
			// would still return the old field, and the += would act on it.
			SetDispatcher(new SelectionRegistry());
			GetDispatcher().Action += ApplySelection;
			SetResolver(new DragRegistry());
			GetResolver().Action += HandleViewUpdate;
			SetContext(new ControlCollection());
			GetContext().Action += OnMapChanged;
			SetPrimaryStyle(new ControlManager());
			GetPrimaryStyle().Action += ShowPrompt;
			AppendText(GetPrimaryStyle(), StringTable.GetFormatName(37484));
			SetSecondaryStyle(new ControlManager());
			GetSecondaryStyle().Action += ShowDialog;
			AppendText(GetSecondaryStyle(), StringTable.GetFormatName(37518));
			// This is the third manager. Its handler applies a formatted value and gets a text
			// label like the two before it.
			SetLastState(new ControlManager());
			GetTertiaryStyle().Action += ApplyFormattedValue;
			AppendText(GetTertiaryStyle(), StringTable.GetFormatName(37556));
			SetCopyEvent(new EventGroup());
			GetCopyEvent().Action += ShowTooltip;
			pendingState = new SplitLayouts.SplitLayout();
			SetCutEvent(new EventGroup());
			GetCutEvent().Action += PaintHighlight;
			SetSelectAllEvent(new EventGroup());
			GetSelectAllEvent().Action += PaintSelection;
			SetUndoEvent(new EventGroup());
			GetUndoEvent().Action += PaintBackground;
			Paste = new EventGroup();
			Paste.Action += PaintFrame;
			SetEventSourceValue(new CheckGroup());
			// The four offset groups get no handlers here, unlike the event groups.
			SetSelectionRange(new OffsetGroup());
			SetCaretPosition(new OffsetGroup());
			SetScrollOffset(new OffsetGroup());
			SetViewport(new OffsetGroup());
			SetRedoEvent(new EventGroup());
			GetRedoEvent().Action += InitializeOverlay;
			SetFindEvent(new EventGroup());
			GetFindEvent().Action += RefreshBounds;
			SetDeleteEvent(new EventGroup());
			GetDeleteEvent().Action += RecalculateLayout;
			// Deactivate runs before binder and canvas are assigned, so it runs while they are
			// still unset.
			Deactivate();
			binder = form;
			this.canvas = canvas;
			// This uses binder, so it must follow the assignment above.
			ShowControl(binder);
		}

		/// <summary>
		/// Runs when the delete event group fires.
		/// </summary>
		private void RecalculateLayout(IClickable sender)
		{
			LayoutRecalculation update = new LayoutRecalculation();
			update.owner = this;
			// The encoder pairs the storage target of the current item with the host control of
			// the first item's parent. Either cast throws InvalidCastException if the parent holds
			// other types.
			update.encoder = new ValueEncoder((ObjectLink)GetControlledTarget(GetStorage(GetCurrentItem(Parent))), (DataFormatAdapter)GetHostControl(GetParent(GetFirstItem(Parent))));
			update.map = (PageNavigator)GetOwner(GetFirstItem(Parent));
			// The rectangle comes from the points currently held by the selection dispatcher.
			PointCollection points = (PointCollection)GetPrimaryItem(GetDispatcher());
			update.rect = GetBounds(points);
			// The bounds are inclusive (one row or column has size 0), so only an inverted
			// selection does nothing; no empty action reaches the session and the view is not
			// refreshed.
			if (update.rect.Width < 0 || update.rect.Height < 0)
			{
				return;
			}
			ProjectSession session = (ProjectSession)GetNextItem(Parent);
			// The action is passed as a delegate with a label from the string table, so the
			// session runs it. The view is refreshed only after this call returns.
			session.ExecuteAction(update.Run, StringTable.GetFormatName(37578), false, false);
			RefreshView();
		}

		/// <summary>
		/// Runs when the find event group fires. It builds the same encoder, map and rectangle as
		/// RecalculateLayout, but runs a BoundsRefresh with its own label.
		/// </summary>
		private void RefreshBounds(IClickable sender)
		{
			BoundsRefresh refresh = new BoundsRefresh();
			refresh.owner = this;
			refresh.encoder = new ValueEncoder((ObjectLink)GetControlledTarget(GetStorage(GetCurrentItem(Parent))), (DataFormatAdapter)GetHostControl(GetParent(GetFirstItem(Parent))));
			refresh.map = (PageNavigator)GetOwner(GetFirstItem(Parent));
			PointCollection points = (PointCollection)GetPrimaryItem(GetDispatcher());
			refresh.rect = GetBounds(points);
			// An inverted region returns before any session action or redraw.
			if (refresh.rect.Width < 0 || refresh.rect.Height < 0)
			{
				return;
			}
			ProjectSession session = (ProjectSession)GetNextItem(Parent);
			session.ExecuteAction(refresh.Run, StringTable.GetFormatName(37632), false, false);
			RefreshView();
		}
		internal static void RegisterInstance(object a) { }
	}
}

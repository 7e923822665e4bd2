using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Windows.Forms;
using App.Drawing;
using App.DynamicBinding;
using App.Graphing.Plotting;
using App.Graphing.Projects;
using App.Injection.Kernels;
using App.MapTree;
using Caching;
using Charting;
using Deferred;
using Dragging;
using DocumentViewer;
using DumpDiffView;
using MapViewKeys;
using EntityMapping;
using InputPrompts;
using Lifecycle;
using Localization3;
using MatrixEditor;
using ProjectLoading;
using ProjectWorkspace;
using SollaBex.Core;
using SollaBex.Core.Metadata;
using SollaBex.HttpApi.Projects;
using SollaBex.Mod.Installer;
using ClickableControls;

namespace Tests.MainWindow
{
	/// <summary>
	/// The main window with its editor as the layout restore makes them
	/// (AsyncSnapshotHost.LayoutRestoreState), on a project made here: a working copy holding a
	/// dump, its modified copy, the map tree with the given maps and the project info, and a
	/// project session over it (no server). The window is the program's, made by its constructor;
	/// the editor presenter, the map document node, the three map views and the window's own
	/// command wiring (RunLayoutSteps, RefreshPanels) are the program's. Two parts are made without
	/// their constructors, which take docking panels Mono can't load (they hold a WPF type): the
	/// page controller (DiffNodeController, its difference list ObjectListForm) and the map view
	/// bridge (ChartBridge, its 3D panel GraphForm); they are wired as their constructors wire
	/// them, less that panel.
	/// </summary>
	internal sealed class Editor : IDisposable
	{
		public const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public readonly ProjectSession Session;
		public readonly AsyncSnapshotHost Window;
		public readonly DocumentPresenter Presenter;
		public readonly MapDocumentNode Node;
		public readonly DiffNodeController Canvas;
		public readonly ChartBridge Bridge;
		public readonly AddressRulerControl Ruler;
		public readonly MenuCanvas Menu = new MenuCanvas();

		public Editor(byte[] dump, params MapData[] maps) : this(dump, maps, new MapData[0])
		{
		}

		/// <summary>The maps at the tree's root, and a group of bound maps; the editor's assists (the renaming one...), if any.</summary>
		public Editor(byte[] dump, MapData[] maps, MapData[] group, params ComponentHost[] assists)
		{
			Directory.CreateDirectory(Application.StartupPath + StringTable.GetFormatName(560));
			PageCache workspace = new WorkingCopyFactory().Create(null);
			workspace.Execute(catalog =>
			{
				// As ProjectService.LoadDumpAsync makes a project, with the maps in its tree.
				var original = new DumpData(dump);
				Guid dumpId = catalog.CreateEntry(original);
				catalog.CreateEntry(new ProjectInfo());
				var root = new MapTreeNode { IsRoot = true, Name = "Root" };
				foreach (MapData map in maps)
					root.Children.Add(new MapTreeNode { IsMap = true, Name = map.Name, NodeGuid = catalog.CreateEntry(map) });
				if (group.Length > 0)
				{
					var bound = new MapTreeNode { IsGroup = true, Name = "group", NodeGuid = Guid.NewGuid() };
					foreach (MapData map in group)
						bound.Children.Add(new MapTreeNode { IsMap = true, Name = map.Name, NodeGuid = catalog.CreateEntry(map) });
					root.Children.Add(bound);
				}
				catalog.CreateEntry(new DumpDiffData(original, dumpId));
				root.NodeGuid = catalog.CreateEntry(root);
			});
			Session = new ProjectSession(null, workspace, null, new ProjectDto(1, ""));
			ProjectPresenter project = Session.BuildProjectState();

			Window = new AsyncSnapshotHost(null, null);
			IKernel kernel = SearchKernel();
			Presenter = new DocumentPresenter(Window, new LazyValue<EntityMappingPresenter>(kernel), assists);
			var table = new MatrixGridPanel();
			Ruler = new AddressRulerControl();
			var plot = new App.Graphing.Plotting.MatrixEditor();
			Set(Window, "tabStripModel", table);
			Set(Window, "pinnedPanelModel", Ruler);
			Set(Window, "gridModel", plot);
			Set(Window, "dockPanel", Presenter);
			Set(Window, "pendingTask", project);

			// ShowProject's part: the presenter takes the session.
			Presenter.History = Session;
			// The layout restore runs as the window runs it (RestoreLayoutAsync), with no other
			// projects to list, up to the difference list, a docking panel Mono can't load; its
			// rest is done here as it does it, less that panel.
			var loader = (ProjectLoader)FormatterServices.GetUninitializedObject(typeof(ProjectLoader));
			Set(loader, "projects", new List<ProjectDto>());
			Set(Window, "loadLock", loader);
			Exception stop = ((Task)Call(Window, "RestoreLayoutAsync", kernel)).Exception.InnerException;
			if (!stop.Message.Contains("ObjectListForm"))
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(stop).Throw();
			Node = (MapDocumentNode)Presenter.Model;
			Presenter.Canvas = Canvas = PageController();
			Call(Window, "RunLayoutSteps");
			Presenter.Document = Bridge = MapViews();
			Bridge.BindControl(ControlKey.MatrixGrid, table);
			Bridge.BindControl(ControlKey.AddressRuler, Ruler);
			Bridge.BindControl(ControlKey.MatrixEditor, plot);
			Call(Window, "RefreshPanels");
			// The window's items the layout restore puts into the editor's and the node's groups.
			Presenter.Outline.AddControl((IClickable)Get(Window, "ribbonState"));
			Presenter.ContentPanel = (GradientPanels.GradientPanel)Get(Window, "slotPanel");
			Presenter.DeleteCommand.AddControl((IClickable)Get(Window, "recordState"));
			Presenter.SaveCommand.AddControl((IClickable)Get(Window, "entryState"));
			Presenter.SidePanel = (GradientPanels.GradientPanel)Get(Window, "titleState");
			Presenter.PrintCommand.AddControl((IClickable)Get(Window, "labelState"));
			Presenter.BookmarkCommand.AddControl((IClickable)Get(Window, "fontState"));
			foreach (string item in new[] { "textState", "cursorState" })
				Presenter.SaveAsCommand.AddControl((IClickable)Get(Window, item));
			foreach (string item in new[] { "anchorHostState", "surfaceState" })
				Presenter.Undo.AddControl((IClickable)Get(Window, item));
			foreach (string item in new[] { "autoHideHostState", "redoToolItem" })
				Presenter.Redo.AddControl((IClickable)Get(Window, item));
			Window.Show();
		}

		/// <summary>The editor's search (Ctrl+T) as the program's kernel binds it (ServiceLocator).</summary>
		private IKernel SearchKernel()
		{
			var kernel = new BindingBuilder(new App.Injection.Defaults.InjectionSettings(), new InjectionModules.IPlugin[0]);
			kernel.Components.RemoveAll<App.Binding.IBindingResolver>();
			kernel.Components.Add<App.Binding.IBindingResolver, Resolution2.ServiceResolver>();
			kernel.Bind<DocumentPresenter>().ToMethod(context => Presenter);
			kernel.Bind<Values.Store.IMessageHandler>().To<Processing.ElementProcessor>();
			kernel.Bind<Values.Lookup.ConverterBase>().To<App.Converters.PageEntryMapper>();
			kernel.Bind<Values.Lookup.ConverterBase>().To<App.Converters.ContentEntryConverter>();
			kernel.Bind<EntityMappingPresenter>().ToSelf();
			kernel.Bind<App.Presentation.IViewInitializer<Browsing.IBrowserView, Models.ContentListBase>>().To<App.Inventory.Ui.InventoryBrowserForm>();
			kernel.Bind<Dispatching.EventDispatcher>().ToSelf();
			return kernel;
		}

		/// <summary>The page controller as its constructor makes it, less the difference list.</summary>
		private DiffNodeController PageController()
		{
			var controller = (DiffNodeController)FormatterServices.GetUninitializedObject(typeof(DiffNodeController));
			Wire(controller, "ScaleScroll", new ScrollSync.ScrollSyncGroup(), "OnScaleScrolled");
			Wire(controller, "OffsetScroll", new ScrollSync.ScrollSyncGroup(), "OnOffsetScrolled");
			Wire(controller, "AutoScaleButton", new Controls2.ControlGroup(), "AutoScale");
			Wire(controller, "Checks", new ControlGroups.CheckGroup(), "OnCheckChanged");
			foreach (var (button, handler) in new[] { ("SettingsButton", "ShowSettings"), ("FirstDiffButton", "GoToFirstDifference"),
				("LastDiffButton", "GoToLastDifference"), ("NextDiffButton", "GoToNextDifference"), ("PreviousDiffButton", "GoToPreviousDifference"),
				("FindButton", "ShowFindForm"), ("SaveButton", "SaveSelection") })
				Wire(controller, button, new Controls2.ControlGroup(), handler);
			var find = new App.Login.LoginForm();
			find.ConfirmButton.Click += Handler<EventHandler>(controller, "FindPrevious");
			find.CancelButton.Click += Handler<EventHandler>(controller, "FindNext");
			Set(controller, "findForm", find);
			Set(controller, "ToolButton", new Controls2.ControlGroup());
			return controller;
		}

		/// <summary>The map view bridge as its constructor makes it, less the 3D panel.</summary>
		private ChartBridge MapViews()
		{
			var bridge = (ChartBridge)FormatterServices.GetUninitializedObject(typeof(ChartBridge));
			Set(bridge, "controls", new Dictionary<ControlKey, ControlEntry>());
			Wire(bridge, "SetDispatcher", new App.Controls.Selection.ControlRegistry2(), "ApplySelection");
			Wire(bridge, "SetResolver", new DragEditing.ControlRegistry2(), "HandleViewUpdate");
			Wire(bridge, "SetContext", new ControlRegistry.ControlCollection(), "OnMapChanged");
			foreach (var (setter, handler, text) in new[] { ("SetPrimaryStyle", "ShowPrompt", 37484), ("SetSecondaryStyle", "ShowDialog", 37518), ("SetLastState", "ApplyFormattedValue", 37556) })
			{
				var manager = new DialogControls.ControlManager();
				Wire(bridge, setter, manager, handler);
				manager.SetLabel(StringTable.GetFormatName(text));
			}
			Set(bridge, "pendingState", new SplitLayouts.SplitLayout());
			foreach (var (setter, handler) in new[] { ("SetCopyEvent", "ShowTooltip"), ("SetCutEvent", "PaintHighlight"), ("SetSelectAllEvent", "PaintSelection"),
				("SetUndoEvent", "PaintBackground"), ("Paste", "PaintFrame"), ("SetRedoEvent", "InitializeOverlay"), ("SetFindEvent", "RefreshBounds"), ("SetDeleteEvent", "RecalculateLayout") })
				Wire(bridge, setter, new Controls2.ControlGroup(), handler);
			Set(bridge, "checkGroup", new ControlGroups.CheckGroup());
			foreach (string field in new[] { "firstSharedGroup", "secondSharedGroup", "thirdSharedGroup", "fourthSharedGroup" })
				Set(bridge, field, new LinkedTextControls.ControlGroup());
			bridge.Deactivate();
			Set(bridge, "canvas", Menu);
			return bridge;
		}

		/// <summary>The map popup menu of the 2D view (the program's is ExtensionMenus.ExtensionMenu): what it was asked to show.</summary>
		public sealed class MenuCanvas : ICanvas
		{
			public readonly List<Addressing.MapEntity> Shown = new List<Addressing.MapEntity>();
			public void Show(Addressing.MapEntity map, System.Drawing.Point? position = null) => Shown.Add(map);
			public void Reset() { }
		}

		/// <summary>
		/// Runs a step of the window whose last part reaches one of its docking panels (the 3D view
		/// through ChartBridge.UpdateTarget, the history list through the window's RebindItem): Mono
		/// can't load those panels' types (they hold a WPF type), so that part fails with the
		/// missing WPF assembly; everything before it has run.
		/// </summary>
		public static void UpToADockedPanel(Action step)
		{
			try
			{
				step();
			}
			catch (TypeLoadException e) when (e.ToString().Contains("PresentationFramework") || e.ToString().Contains("FentaNia"))
			{
			}
		}

		/// <summary>Sets a field or property of the owner, or calls its setter method of that name.</summary>
		public static void Set(object owner, string name, object value)
		{
			for (Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				PropertyInfo property = type.GetProperty(name, Members | BindingFlags.DeclaredOnly);
				if (property != null)
				{
					property.GetSetMethod(true).Invoke(owner, new[] { value });
					return;
				}
				FieldInfo field = type.GetField(name, Members | BindingFlags.DeclaredOnly);
				if (field != null)
				{
					field.SetValue(owner, value);
					return;
				}
				MethodInfo method = type.GetMethod(name, Members | BindingFlags.DeclaredOnly);
				if (method != null)
				{
					method.Invoke(owner, new[] { value });
					return;
				}
			}
			throw new MissingMemberException(owner.GetType().Name, name);
		}

		public static object Get(object owner, string name)
		{
			for (Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				PropertyInfo property = type.GetProperty(name, Members | BindingFlags.DeclaredOnly);
				if (property != null)
					return property.GetValue(owner);
				FieldInfo field = type.GetField(name, Members | BindingFlags.DeclaredOnly);
				if (field != null)
					return field.GetValue(owner);
			}
			throw new MissingMemberException(owner.GetType().Name, name);
		}

		public static object Call(object owner, string name, params object[] arguments)
		{
			try
			{
				return owner.GetType().GetMethod(name, Members).Invoke(owner, arguments);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		private static T Handler<T>(object target, string method) where T : class =>
			(T)(object)Delegate.CreateDelegate(typeof(T), target, method);

		/// <summary>Gives the owner a group (through its property or setter) and hooks the group's Action to the owner's handler.</summary>
		private static void Wire(object owner, string setter, object group, string handler)
		{
			Set(owner, setter, group);
			EventInfo action = group.GetType().GetEvent("Action");
			action.AddEventHandler(group, Delegate.CreateDelegate(action.EventHandlerType, owner, handler));
		}

		public void Dispose()
		{
			Window.Dispose();
		}
	}
}

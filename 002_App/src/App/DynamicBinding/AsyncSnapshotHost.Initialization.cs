/*
 * Builds the form's startup state: it creates three models, registers services with the container
 * in panelsLock, then resolves what it needs from that container. After the bindings, hotkeys are
 * registered, the layout is restored, detectors are handed to the document presenter's model and
 * each solution menu is initialized, and only then is isRestoring set. The save and reload
 * handlers wrap their async work in TaskExtensions2.HandleErrors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows.Forms;
using App.Injection.Resolution;
using DebugViewer;
using DeviationMetrics;
using Docking.Contracts;
using Documents2;
using DocumentViewer;
using Dragging;
using Actions.Contracts;
using Eventing;
using ExtensionMenus;
using FolderMenus;
using MenuHotkeys;
using Distances;
using App.Injection.Kernels;
using GroupMenu;
using ListBrowser;
using Collections.Ranges;
using PowerAnalysis;
using SollaBex.AssistMenu;
using SollaBex.MapMenus;
using SollaBex.Menus;
using Core.Lifecycle;
using RenameMenu;
using DumpViewCursors;
using Persistence.Snapshots;
using Detector = Detection.IDetector;
using ClickableControls;

namespace App.DynamicBinding
{
	public partial class AsyncSnapshotHost : HotkeyForm
	{
		private async Task InitializeAsync()
		{
			tabStripModel = new MatrixEditor.MatrixGridPanel();
			pinnedPanelModel = new Charting.AddressRulerControl();
			gridModel = new App.Graphing.Plotting.MatrixEditor();
			dockPanel = panelsLock.Get<DocumentPresenter>();
			// pinnedPanelModel must already exist here, because its handler becomes the fixed
			// ControlInvokerBase instance.
			panelsLock.Bind<ControlInvokerBase>().ToConstant<ControlInvokerBase>(pinnedPanelModel.GetHandler()).InSingletonScope();
			panelsLock.Bind<IEntrySource>().To<ProjectDocuments>().InSingletonScope();
			panelsLock.Bind<PresenterBase>().To<MemoryViewPresenter>().InSingletonScope();
			panelsLock.Bind<ICanvas>().To<ExtensionMenu>().InSingletonScope();
			panelsLock.Bind<IHotkeyTarget>().To<EventRelay>().InSingletonScope();
			// Six implementations are registered under the same IExtension service type.
			panelsLock.Bind<IExtension>().To<SimpleHotkeyPlugin>().InSingletonScope();
			panelsLock.Bind<IExtension>().To<MapMenu>().InSingletonScope();
			panelsLock.Bind<IExtension>().To<FolderMenuBuilder>().InSingletonScope();
			panelsLock.Bind<IExtension>().To<ColoredGroupMenu>().InSingletonScope();
			panelsLock.Bind<IExtension>().To<ParameterMenu>().InSingletonScope();
			panelsLock.Bind<IExtension>().To<AssistMenuProvider>().InSingletonScope();
			panelsLock.Bind<GroupAnalyzerBase>().To<GroupAnalyzer>().InSingletonScope();
			panelsLock.Bind<DeviationCalculatorBase>().To<DeviationCalculator>().InSingletonScope();
			// Resolved only after every binding above is in place, so it comes from the EventRelay
			// binding.
			IHotkeyTarget service = panelsLock.Get<IHotkeyTarget>();
			RegisterHotkeys(service);
			await RestoreLayoutAsync(panelsLock);
			dockState = panelsLock.Get<ListBrowserForm>();
			IEnumerable<Detector> handlers = panelsLock.GetAll<Detector>();
			dockPanel.Model.UseDetectors(handlers);
			IEnumerable<SolutionMenuBase> items = panelsLock.GetAll<SolutionMenuBase>();
			foreach (SolutionMenuBase item in items)
			{
				item.Initialize();
			}
			// Set last, once the awaited layout restore and the menu setup have finished.
			isRestoring = true;
		}

		private async void SaveMenuItem_Click(object sender, EventArgs e)
		{
			// An event handler must return void, so the save task is awaited here and wrapped in
			// HandleErrors.
			await TaskExtensions2.TaskExtensions2.HandleErrors(SaveAsync(sender), null);
		}

		private async Task RunReloadAsync(object sender)
		{
			// The as cast gives null when sender is not IClickable, and that null is still passed
			// to RunActionAsync.
			IClickable form2 = sender as IClickable;
			await TaskExtensions2.TaskExtensions2.HandleErrors(TaskExtensions2.TaskExtensions2.RunActionAsync(form2, ReloadAsync), null);
		}
	}
}

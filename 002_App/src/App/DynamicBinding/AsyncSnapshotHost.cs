/*
 * A form deriving from HotkeyForm that holds many UI state fields and links menu items and
 * controls from several panels to command sources on one document. RestoreLayoutAsync packs this
 * form, a kernel and a new task builder into a LayoutRestoreState, starts it through the builder
 * and returns the builder's Task. OnWorkspaceChanged gathers items from the dock panel's model,
 * then hands them to PublishBlocks through BeginInvokeAction on rightDock. RefreshPanels reads
 * dockPanel, tabStripModel, pinnedPanelModel and gridModel, so those fields must hold objects of
 * the cast types before it is called.
 */
using System;
using System.Threading.Tasks;
using Charting;
using DocumentViewer;
using MatrixEditor;
using App.Injection.Kernels;
using AsyncTaskBuilders;
using Data.Refresh;

namespace App.DynamicBinding
{
    public partial class AsyncSnapshotHost : 
        global::Docking.Contracts.HotkeyForm
    {
        /// <summary>
        /// hostContext, loadLock, syncRoot and formsLock are readonly and each holds its own new
        /// object, so no two of them share an instance.
        /// </summary>
        private readonly object hostContext =             new object();
        private readonly object loadLock =             new object();
        /// <summary>
        /// pendingTask starts as null, so code reading it must allow for it being unset.
        /// </summary>
        private App.Graphing.Projects.ProjectPresenter pendingTask = null;
        private readonly object syncRoot =             new object();
        private object dockState;
        /// <summary>
        /// dockPanel is where every lookup in OnWorkspaceChanged and RefreshPanels starts; if it is
        /// null, the result depends on how the Get helpers treat a null argument.
        /// </summary>
        private DocumentPresenter dockPanel;
        private object panelTarget;
        private object formTarget;
        private object contentTarget;
        private object tabControl;
        private bool isRestoring = false;
        private object previousLayout;
        private object pendingLayout;
        private readonly object formsLock =             new object();
        private readonly IKernel panelsLock;
        private object disposable;
        private object statusState;
        private object menuState;
        private object sidebarState;
        private object documentState;
        private object tabState;
        private object splitState;
        private object floatingState;
        private object anchorState;
        private object autoHideState;
        private object contextState;
        private object focusState;
        private object rightSplitter;
        private object bottomSplitter;
        private object dropState;
        private object resizeState;
        private object captionState;
        private object iconState;
        private object sideBar;
        private object scrollState;
        private object docRegion;
        private object clipboardState;
        private object autoHideStrip;
        private object undoState;
        private object redoState;
        private object hotkeyState;
        private object contentHost;
        private object commandState;
        private object dragOverlay;
        private object gripState;
        /// <summary>
        /// tabStripModel is declared as object, but RefreshPanels casts it to MatrixGridPanel on
        /// many lines, so it must hold a MatrixGridPanel by then.
        /// </summary>
        private object tabStripModel;
        private object captionBarState;
        private object borderState;
        private object paddingState;
        private object marginState;
        /// <summary>
        /// pinnedPanelModel supplies the Print, Refresh, Export, Underline and Edit items that
        /// RefreshPanels registers.
        /// </summary>
        private AddressRulerControl pinnedPanelModel;
        /// <summary>
        /// gridModel is declared as object, but RefreshPanels casts it to
        /// App.Graphing.Plotting.MatrixEditor and reads the same item names from it as from
        /// pinnedPanelModel.
        /// </summary>
        private object gridModel;
        private object shadowState;
        private object glowState;
        private object overlayState;
        private object backdropState;
        private object watermarkState;
        private object badgeState;
        private object flyoutState;
        private object popupState;
        private object titlePrefix;
        private object dialogState;
        private object wizardState;
        private object bannerState;
        private object ribbonState;
        private object gaugeState;
        private object sliderState;
        private object meterState;
        private object spinnerState;
        private object progressState;
        private object rulerState;
        private object markerState;
        private object outlineState;
        private object hatchState;
        private object fillState;
        private object strokeState;
        private object dashState;
        private object lineState;
        /// <summary>
        /// rightDock is the target that OnWorkspaceChanged passes to BeginInvokeAction, and
        /// PublishBlocks runs through that target.
        /// </summary>
        private object rightDock;
        private object channelState;
        private object cursorState;
        private object caretState;
        private object leftDock;
        private object layoutState;
        private object penState;
        private object pathState;
        private object geometryState;
        private object transformState;
        private object matrixState;
        private object vectorState;
        private object pointState;
        private object rectState;
        private object sizeState;
        private object boundsState;
        private object regionState;
        private object clipState;
        private object maskState;
        private object layerState;
        private object footerHost;
        private object gridState;
        private object previewPane;
        private object columnState;
        private object cellState;
        private object frameState;
        private object panelFrameState;
        private object hostState;
        private object bridgeState;
        private object proxyState;
        private object adapterState;
        private object closeButton;
        private object connectorState;
        private object linkState;
        private object menuItemState;
        private object iconPath;
        private object dockAnchor;
        private object bufferState;
        private object queueState;
        private object stackState;
        private object activeTab;
        private object poolState;
        private object cacheState;
        private object indexState;
        private object keyState;
        private object valueState;
        private object hiddenTarget;
        private object titleState;
        private object labelState;
        private object textState;
        private object fontState;
        private object colorState;
        private object themeState;
        private object styleState;
        private object imageState;
        private object iconSetState;
        private object resourceState;
        private object assetState;
        private object viewState;
        private object recordState;
        private object entryState;
        private object contentPane;
        private object nodeState;
        private object treeState;
        private object floatingPane;
        /// <summary>
        /// ActiveLayout is the only public field here; any other code that can reach this form can
        /// read or replace it.
        /// </summary>
        public object ActiveLayout;
        private object sourceState;
        private object targetState;
        private object hostCache;
        private object eventState;
        private object commandTarget;
        private object panelCache;
        private object shellState;
        private object menuBarState;
        private object statusBarState;
        private object toolBarState;
        private object dockHostState;
        private object ribbonHostState;
        private object splitHostState;
        private object tabHostState;
        private object floatHostState;
        private object anchorHostState;
        private object autoHideHostState;
        private object overflowState;
        private object scrollHostState;
        private object viewportState;
        private object zoomState;
        private object surfaceState;
        private object screenState;
        private object monitorState;
        private object displayState;
        private object windowState;
        private object dialogHostState;
        private object dragState;
        private object flyoutHostState;
        private object tooltipHostCache;
        private object gestureState;
        private object touchState;
        private object pointerState;
        private object mouseState;
        private object keyboardState;
        private object inputState;
        private object focusRingState;
        private object accessState;
        private object automationState;
        private object animationState;
        private object firstTarget;
        private object easingState;
        private object durationState;
        private object delayState;
        private object loopState;

        private Task RestoreLayoutAsync(IKernel container)
        {
            // The state object carries everything the restore needs: the owning form, the kernel
            // passed in and the builder that produces the returned Task.
            AsyncSnapshotHost.LayoutRestoreState locals = new AsyncSnapshotHost.LayoutRestoreState();
            locals.owner = this;
            locals.container = container;
            locals.builder = CreateStartupTaskBuilder();
            // The state field starts at -1 before the builder is started; the values it takes
            // after that are set inside LayoutRestoreState.
            locals.state = -1;
            AsyncTaskBuilder builder = locals.builder;
            // The state object is passed by reference, so yE0Udyk21js works on locals itself and
            // not on a copy of it.
            builder.yE0Udyk21js<AsyncSnapshotHost.LayoutRestoreState>(ref locals);
            // The Task is read from locals.builder after the start call, not from the local
            // builder variable, so the caller sees whatever the start call left in the state
            // object.
            return locals.builder.iuKUd23xTf5();
        }

        private void OnWorkspaceChanged(object sender, EventArgs e)
        {
            // The context captures this form as module, so PublishBlocks can reach rightDock and
            // the collected blocks after this handler has returned.
            AsyncSnapshotHost.BlockLoadContext locals = new AsyncSnapshotHost.BlockLoadContext();
            locals.module = this;
            // The items are enumerated here, on the thread that raised the event, before
            // publication is handed off. The chain runs GetModel, then GetMaps, then
            // GetViewUpdater, and the result must be a FormCollection or the cast throws
            // InvalidCastException. sender and e are not used.
            locals.blocks = ((FormCollection) GetViewUpdater(GetMaps(GetModel(this.dockPanel)))).EnumerateItems();
            // locals.module is this form, so the invoke target is this.rightDock. PublishBlocks is
            // bound to locals, so it sees the blocks gathered on the line above.
            BeginInvokeAction(locals.module.rightDock, new Action(locals.PublishBlocks));
        }

        private void RefreshPanels()
        {
            // GetDocument(dockPanel) is evaluated again on every line, not cached. Each of the
            // three style managers gets five clickables in the same order: a form field, the
            // matching item from tabStripModel, pinnedPanelModel and gridModel, then another form
            // field. For the primary style those are badgeState, printMenuItem, PrintItem twice
            // and iconSetState.
            AddClickableToManager(GetPrimaryStyle(GetDocument(this.dockPanel)), this.badgeState);
            // A failed cast here or on any later line throws in the middle of the method, and the
            // registrations made before it stay in place.
            AddClickableToManager(GetPrimaryStyle(GetDocument(this.dockPanel)), ((MatrixGridPanel) this.tabStripModel).printMenuItem);
            AddClickableToManager(GetPrimaryStyle(GetDocument(this.dockPanel)), ((AddressRulerControl) this.pinnedPanelModel).PrintItem);
            AddClickableToManager(GetPrimaryStyle(GetDocument(this.dockPanel)), ((App.Graphing.Plotting.MatrixEditor) this.gridModel).PrintItem);
            AddClickableToManager(GetPrimaryStyle(GetDocument(this.dockPanel)), this.iconSetState);
            // Each style manager gets one dialog after its clickables: panelTarget for the primary
            // style, formTarget for the secondary style and contentTarget for the tertiary style.
            SetManagerDialog(GetPrimaryStyle(GetDocument(this.dockPanel)), this.panelTarget);
            AddClickableToManager(GetSecondaryStyle(GetDocument(this.dockPanel)), this.watermarkState);
            AddClickableToManager(GetSecondaryStyle(GetDocument(this.dockPanel)), ((MatrixGridPanel) this.tabStripModel).exportMenuItem);
            AddClickableToManager(GetSecondaryStyle(GetDocument(this.dockPanel)), ((AddressRulerControl) this.pinnedPanelModel).RefreshItem);
            AddClickableToManager(GetSecondaryStyle(GetDocument(this.dockPanel)), ((App.Graphing.Plotting.MatrixEditor) this.gridModel).RefreshItem);
            AddClickableToManager(GetSecondaryStyle(GetDocument(this.dockPanel)), this.styleState);
            SetManagerDialog(GetSecondaryStyle(GetDocument(this.dockPanel)), this.formTarget);
            AddClickableToManager(GetTertiaryStyle(GetDocument(this.dockPanel)), this.flyoutState);
            AddClickableToManager(GetTertiaryStyle(GetDocument(this.dockPanel)), ((MatrixGridPanel) this.tabStripModel).pasteMenuItem);
            AddClickableToManager(GetTertiaryStyle(GetDocument(this.dockPanel)), ((AddressRulerControl) this.pinnedPanelModel).ExportItem);
            AddClickableToManager(GetTertiaryStyle(GetDocument(this.dockPanel)), ((App.Graphing.Plotting.MatrixEditor) this.gridModel).ExportItem);
            AddClickableToManager(GetTertiaryStyle(GetDocument(this.dockPanel)), this.resourceState);
            SetManagerDialog(GetTertiaryStyle(GetDocument(this.dockPanel)), this.contentTarget);
            // The copy-event group follows the same five-item pattern as the style managers. The
            // cut, select-all, undo and paste groups after it get only a form field and one
            // tabStripModel item each.
            AddClickableToGroup(GetCopyEvent(GetDocument(this.dockPanel)), this.popupState);
            AddClickableToGroup(GetCopyEvent(GetDocument(this.dockPanel)), ((MatrixGridPanel) this.tabStripModel).undoMenuItem);
            AddClickableToGroup(GetCopyEvent(GetDocument(this.dockPanel)), ((AddressRulerControl) this.pinnedPanelModel).UnderlineItem);
            AddClickableToGroup(GetCopyEvent(GetDocument(this.dockPanel)), ((App.Graphing.Plotting.MatrixEditor) this.gridModel).UnderlineItem);
            AddClickableToGroup(GetCopyEvent(GetDocument(this.dockPanel)), this.assetState);
            // The event-source value gets a single checkable, sourceState, placed between the copy
            // group and the cut group.
            AddCheckable(GetEventSourceValue(GetDocument(this.dockPanel)), this.sourceState);
            AddClickableToGroup(GetCutEvent(GetDocument(this.dockPanel)), this.markerState);
            AddClickableToGroup(GetCutEvent(GetDocument(this.dockPanel)), ((MatrixGridPanel) this.tabStripModel).formatMenuItem);
            AddClickableToGroup(GetSelectAllEvent(GetDocument(this.dockPanel)), this.outlineState);
            AddClickableToGroup(GetSelectAllEvent(GetDocument(this.dockPanel)), ((MatrixGridPanel) this.tabStripModel).precisionMenuItem);
            AddClickableToGroup(GetUndoEvent(GetDocument(this.dockPanel)), this.hatchState);
            AddClickableToGroup(GetUndoEvent(GetDocument(this.dockPanel)), ((MatrixGridPanel) this.tabStripModel).copyValuesMenuItem);
            AddClickableToGroup(GetPaste(GetDocument(this.dockPanel)), this.fillState);
            AddClickableToGroup(GetPaste(GetDocument(this.dockPanel)), ((MatrixGridPanel) this.tabStripModel).pasteValuesMenuItem);
            // Four document values, selection range, caret position, scroll offset and viewport,
            // each get one text control from a form field.
            AddTextControl(GetSelectionRange(GetDocument(this.dockPanel)), this.tabHostState);
            AddTextControl(GetCaretPosition(GetDocument(this.dockPanel)), this.toolBarState);
            AddTextControl(GetScrollOffset(GetDocument(this.dockPanel)), this.ribbonHostState);
            AddTextControl(GetViewport(GetDocument(this.dockPanel)), this.menuBarState);
            // The redo, find and delete groups each get exactly one form-level clickable.
            AddClickableToGroup(GetRedoEvent(GetDocument(this.dockPanel)), this.shellState);
            AddClickableToGroup(GetFindEvent(GetDocument(this.dockPanel)), this.panelCache);
            AddClickableToGroup(GetDeleteEvent(GetDocument(this.dockPanel)), this.commandTarget);
            // The scroll state is read from dockPanel directly rather than from GetDocument. It
            // gets checkables from all three panels plus overlayState and imageState.
            AddCheckable(GetDocumentScrollState(this.dockPanel), ((MatrixGridPanel) this.tabStripModel).cutMenuItem);
            AddCheckable(GetDocumentScrollState(this.dockPanel), ((AddressRulerControl) this.pinnedPanelModel).EditItem);
            AddCheckable(GetDocumentScrollState(this.dockPanel), ((App.Graphing.Plotting.MatrixEditor) this.gridModel).EditItem);
            AddCheckable(GetDocumentScrollState(this.dockPanel), this.overlayState);
            AddCheckable(GetDocumentScrollState(this.dockPanel), this.imageState);
            // The zoom command is also taken from dockPanel directly, and it gets two clickables,
            // lineState and stackState.
            AddClickableToGroup(GetZoomCommand(this.dockPanel), this.lineState);
            AddClickableToGroup(GetZoomCommand(this.dockPanel), this.stackState);
            // The layout is built only after every command registration above. SetDockPanel, the
            // two checkables and SynchronizeDockPanel then work on the layout GetLayout returns.
            BuildLayout(GetDocument(this.dockPanel));
            SetDockPanel(GetLayout(GetDocument(this.dockPanel)), this.titlePrefix);
            AddCheckable(GetPanelState(GetLayout(GetDocument(this.dockPanel))), this.hiddenTarget);
            AddCheckable(GetToggleState(GetLayout(GetDocument(this.dockPanel))), this.valueState);
            // SynchronizeDockPanel is the last call, after titlePrefix and the panel and toggle
            // checkables have been attached to the layout.
            SynchronizeDockPanel(GetLayout(GetDocument(this.dockPanel)));
        }
    }
}

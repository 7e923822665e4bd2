using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using App.Docking;
using App.Drawing;
using App.Graphing.Data;
using App.Graphing.Formatting;
using App.Graphing.Projects;
using App.History;
using App.Pages;
using App.Scrolling;
using App.Toggling;
using Automation.Switching;
using ControlGroups;
using Controls.Checkable;
using Controls.Numeric;
using DialogControls;
using Docking.Native;
using Docking.Panels;
using DocumentViewer;
using DumpDiffView;
using ListBrowser;
using Payloads;
using ProjectWorkspace;
using ScrollSync;
using SollaBex.Mod.Installer;
using Ui.Bindings;
using ValueControls;
using ClickableControls;
using EventGroup = Controls2.ControlGroup;
using TextGroup = LinkedTextControls.ControlGroup;

namespace App.DynamicBinding
{
    // The main window's member-access helpers, as their call sites use them: the chains that reach
    // the editor presenter's command groups (RefreshPanels, RunLayoutSteps, the layout restore),
    // the adders that put the window's controls into those groups, and the window's own controls.
    public partial class AsyncSnapshotHost
    {
        // The editor presenter and what it holds.
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetDocument(object a) => ((DocumentPresenter)a).Document;
        /// <summary>
        /// Every helper here casts its object argument. A wrong type throws InvalidCastException,
        /// and a null target throws NullReferenceException when its member is read. NoInlining
        /// keeps each one a separate frame in stack traces.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetCanvas(object a) => ((DocumentPresenter)a).Canvas;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetModel(object a) => ((DocumentPresenter)a).Model;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetDocumentScrollState(object a) => ((DocumentPresenter)a).ScrollState;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetZoomCommand(object a) => ((DocumentPresenter)a).ZoomCommand;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetUndo(object a) => ((DocumentPresenter)a).Undo;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetRedo(object a) => ((DocumentPresenter)a).Redo;
        /// <summary>
        /// This reads the presenter's History property.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object InvokeGetValue(object a) => ((DocumentPresenter)a).History;
        /// <summary>
        /// This returns the same Canvas as GetCanvas.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetActiveContent(object a) => ((DocumentPresenter)a).Canvas;
        /// <summary>
        /// b must be a ProjectPresenter; anything else throws before AttachTo runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void AttachToParent(object a, object b) => ((DocumentPresenter)a).AttachTo((ProjectPresenter)b);
        /// <summary>
        /// This only calls CloseLoader.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void InvokeRefresh(object a) => ((DocumentPresenter)a).CloseLoader();

        // The map view bridge: its three typed-value commands, its command groups, its layout.
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetPrimaryStyle(object a) => ((ChartBridge)a).GetPrimaryStyle();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetSecondaryStyle(object a) => ((ChartBridge)a).GetSecondaryStyle();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetTertiaryStyle(object a) => ((ChartBridge)a).GetTertiaryStyle();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetCopyEvent(object a) => ((ChartBridge)a).GetCopyEvent();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetEventSourceValue(object a) => ((ChartBridge)a).GetEventSourceValue();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetCutEvent(object a) => ((ChartBridge)a).GetCutEvent();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetSelectAllEvent(object a) => ((ChartBridge)a).GetSelectAllEvent();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetUndoEvent(object a) => ((ChartBridge)a).GetUndoEvent();
        /// <summary>
        /// Paste is read as a property, while the neighbouring helpers call the bridge's getter
        /// methods.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetPaste(object a) => ((ChartBridge)a).Paste;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetSelectionRange(object a) => ((ChartBridge)a).GetSelectionRange();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetCaretPosition(object a) => ((ChartBridge)a).GetCaretPosition();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetScrollOffset(object a) => ((ChartBridge)a).GetScrollOffset();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetViewport(object a) => ((ChartBridge)a).GetViewport();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetRedoEvent(object a) => ((ChartBridge)a).GetRedoEvent();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetFindEvent(object a) => ((ChartBridge)a).GetFindEvent();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetDeleteEvent(object a) => ((ChartBridge)a).GetDeleteEvent();
        /// <summary>
        /// BuildLayout returns nothing; GetLayout only reads the Layout property.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void BuildLayout(object a) => ((ChartBridge)a).BuildLayout();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetLayout(object a) => ((ChartBridge)a).Layout;
        /// <summary>
        /// These four take a DockPanelHost, not the bridge. b must be a Panel or derive from it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void SetDockPanel(object a, object b) => ((DockPanelHost)a).SetDockPanel((Panel)b);
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetPanelState(object a) => ((DockPanelHost)a).GetPanelState();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetToggleState(object a) => ((DockPanelHost)a).GetToggleState();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void SynchronizeDockPanel(object a) => ((DockPanelHost)a).Synchronize();

        // The page controller (DiffNodeController), its format binding and page-size bindings.
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetFormatBinding(object a) => ((DiffNodeController)a).FormatBinding;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetAddress(object a) => ((DiffNodeController)a).Address;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetScaleScroll(object a) => ((DiffNodeController)a).ScaleScroll;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetOffsetScroll(object a) => ((DiffNodeController)a).OffsetScroll;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetPageControl(object a) => ((DiffNodeController)a).PageControl;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetPendingPageControl(object a) => ((DiffNodeController)a).PendingPageControl;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetAutoScaleButton(object a) => ((DiffNodeController)a).AutoScaleButton;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetChecks(object a) => ((DiffNodeController)a).Checks;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetSettingsButton(object a) => ((DiffNodeController)a).SettingsButton;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetFirstDiffButton(object a) => ((DiffNodeController)a).FirstDiffButton;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetLastDiffButton(object a) => ((DiffNodeController)a).LastDiffButton;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetNextDiffButton(object a) => ((DiffNodeController)a).NextDiffButton;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetPreviousDiffButton(object a) => ((DiffNodeController)a).PreviousDiffButton;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetFindButton(object a) => ((DiffNodeController)a).FindButton;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetSaveButton(object a) => ((DiffNodeController)a).SaveButton;
        /// <summary>
        /// This is the page controller's Controlled; GetToggleControlled reads the ToggleBinding's
        /// instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetControlled(object a) => ((DiffNodeController)a).Controlled;
        /// <summary>
        /// From here to GetToggleControlled, a must be a ToggleBinding, and a DiffNodeController
        /// throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetAmountLabel(object a) => ((ToggleBinding)a).GetAmountLabel();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetTotalLabel(object a) => ((ToggleBinding)a).GetTotalLabel();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetCodeLabel(object a) => ((ToggleBinding)a).GetCodeLabel();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetSigned(object a) => ((ToggleBinding)a).Signed;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetReciprocal(object a) => ((ToggleBinding)a).Reciprocal;
        /// <summary>
        /// b must be a RelaySwitch, the same type the Read helpers below take as a.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void SetController(object a, object b) => ((ToggleBinding)a).SetController((RelaySwitch)b);
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetToggleControlled(object a) => ((ToggleBinding)a).Controlled;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object ReadOpened(object a) => ((RelaySwitch)a).ReadOpened();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object ReadClosed(object a) => ((RelaySwitch)a).ReadClosed();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object ReadAutomatic(object a) => ((RelaySwitch)a).ReadAutomatic();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object ReadEnergized(object a) => ((RelaySwitch)a).ReadEnergized();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object ReadReleased(object a) => ((RelaySwitch)a).ReadReleased();
        /// <summary>
        /// These two take a BoundControl.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetCounter(object a) => ((BoundControl)a).GetCounter();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetPrimarySwitch(object a) => ((BoundControl)a).GetPrimarySwitch();

        // The address scroll adapter.
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void SetRange(object a, object b) => ((ScrollBarAdapter)a).SetRange((IScrollBar)b);
        /// <summary>
        /// Like SetRange, these take a ScrollBarAdapter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetDecrementButton(object a) => ((ScrollBarAdapter)a).GetDecrementButton();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetIncrementButton(object a) => ((ScrollBarAdapter)a).GetIncrementButton();
        /// <summary>
        /// SetValue and SetThumb both take an IRangeValue, so the casts do not catch one passed in
        /// the other's place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void SetValue(object a, object b) => ((ScrollBarAdapter)a).SetValue((IRangeValue)b);
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void SetThumb(object a, object b) => ((ScrollBarAdapter)a).SetThumb((IRangeValue)b);
        /// <summary>
        /// The scroll step comes from a DataFormatAdapter, not a number.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void SetScrollStep(object a, object b) => ((ScrollBarAdapter)a).SetScrollStep((DataFormatAdapter)b);
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetScrollCheckGroup(object a) => ((ScrollBarAdapter)a).GetCheckGroup();

        // The map document node and its map list.
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetMaps(object a) => ((MapDocumentNode)a).Maps;
        /// <summary>
        /// a must be a PageEditor, not a MapDocumentNode like its neighbours.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetViewUpdater(object a) => ((PageEditor)a).GetViewUpdater();
        /// <summary>
        /// This calls ImportDumpFile and returns nothing to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void InvokeFlush(object a) => ((MapDocumentNode)a).ImportDumpFile();

        // Adders: a control into a group of its kind.
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void AddClickableToManager(object a, object b) => ((ControlManager)a).AddControl((IClickable)b);
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void SetManagerDialog(object a, object b) => ((ControlManager)a).SetDialog((App.Dialogs.IDialog)b);
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void AddClickableToGroup(object a, object b) => ((EventGroup)a).AddControl((IClickable)b);
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void AddCheckable(object a, object b) => ((CheckGroup)a).AddControl((ICheckable)b);
        /// <summary>
        /// The linked-text group's adder takes a TextChangedArgs, so b must be one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void AddTextControl(object a, object b) => ((TextGroup)a).AddControl((TextChangedArgs)b);
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void AddScrollBar(object a, object b) => ((ScrollSyncGroup)a).AddControl((IScrollBar)b);
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void AddRangeValue(object a, object b) => ((ValueControlGroup)a).AddControl((IRangeValue)b);

        // The hotkey groups of the navigation target (EventRelay).
        [MethodImpl(MethodImplOptions.NoInlining)] internal static EventGroup GetFirstItem(object a) => ((global::Collections.Ranges.IHotkeyTarget)a).First;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static EventGroup InvokeAdvance(object a) => ((global::Collections.Ranges.IHotkeyTarget)a).GetFirstNode();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static EventGroup InvokeReset(object a) => ((global::Collections.Ranges.IHotkeyTarget)a).GetCurrentNode();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static EventGroup GetLastItem(object a) => ((global::Collections.Ranges.IHotkeyTarget)a).Last;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static EventGroup InvokeFinish(object a) => ((global::Collections.Ranges.IHotkeyTarget)a).GetLastNode();

        // The session, the history panel and the session's change notice.
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object InvokeGetNext(object a) => ((ProjectService)a).Connection;
        /// <summary>
        /// Here a is a ProjectSession, not a ProjectService.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetHistory(object a) => ((ProjectSession)a).History;
        /// <summary>
        /// This calls SetHistory, and b must be a ChangeHistory.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void InvokeSubscribe(object a, object b) => ((ListBrowserForm)a).SetHistory((ChangeHistory)b);
        /// <summary>
        /// This calls PopulateList; ShowOpenedProject runs it after SetHistory.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void InvokeDetach(object a) => ((ListBrowserForm)a).PopulateList();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object InvokeGetItem(object a) => ((ValueEventArgs)a).GetPayload();
        /// <summary>
        /// This calls SetSelection, and b must be a PageNavigator.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void InvokeAccept(object a, object b) => ((ProjectPresenter)a).SetSelection((PageNavigator)b);

        // Controls, forms, colours.
        [MethodImpl(MethodImplOptions.NoInlining)] internal static DialogResult ShowDialogResult(object a) => ((Form)a).ShowDialog();
        /// <summary>
        /// This is false while any parent is hidden, even if the control's own flag is set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static bool GetVisible(object a) => ((Control)a).Visible;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetParent(object a) => ((Control)a).Parent;
        /// <summary>
        /// This returns the control's child collection; nothing is created.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object CreateNode(object a) => ((Control)a).Controls;
        /// <summary>
        /// This removes b from the collection; a control that is not in it is left as it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void InvokeInsert(object a, object b) => ((Control.ControlCollection)a).Remove((Control)b);
        /// <summary>
        /// Adding a control that has a parent takes it out of that parent's collection first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void InvokeAdd(object a, object b) => ((Control.ControlCollection)a).Add((Control)b);
        [MethodImpl(MethodImplOptions.NoInlining)] internal static int GetControlHeight(object a) => ((Control)a).Height;
        /// <summary>
        /// Reading Handle creates the window if it does not exist yet, so call this on the UI
        /// thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static IntPtr GetControlHandle(object a) => ((Control)a).Handle;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static object GetSelectedTab(object a) => ((TabControl)a).SelectedTab;
        /// <summary>
        /// This queues b on the control's thread and returns at once. It throws
        /// InvalidOperationException if the control has no handle yet.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void BeginInvokeAction(object a, Action b) => ((Control)a).BeginInvoke(b);
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void SetToolTipTitle(object a, string b) => ((ToolTip)a).ToolTipTitle = b;
        /// <summary>
        /// x and y are client coordinates of window, and duration is in milliseconds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void ShowToolTip(object a, string text, IWin32Window window, int x, int y, int duration) => ((ToolTip)a).Show(text, window, x, y, duration);
        [MethodImpl(MethodImplOptions.NoInlining)] internal static bool GetChecked(object a) => ((ICheckable)a).Checked;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void SetChecked(object a, bool b) => ((ICheckable)a).Checked = b;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void DisposeTarget(object a) => ((IDisposable)a).Dispose();
        /// <summary>
        /// Each of r, g and b must lie in 0..255, or FromArgb throws ArgumentException. Alpha is
        /// 255, so (128, 128, 128) gives an opaque mid gray.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Color MakeColorFromRgb(int r, int g, int b) => Color.FromArgb(r, g, b);
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Color GetDimGrayColor() => Color.DimGray;
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Color GetGrayColor() => Color.Gray;

        // The window closes before the editor was made: the program ends (the hidden start
        // screen would otherwise keep it running).
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void InvokeStartup() => Environment.Exit(0);

        // The builders of the hand-written state machines.
        [MethodImpl(MethodImplOptions.NoInlining)] internal static AsyncTaskBuilders.AsyncTaskBuilder CreateStartupTaskBuilder() => AsyncTaskBuilders.AsyncTaskBuilder.Create();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static AsyncTaskBuilders.AsyncTaskBuilder CreateTaskBuilder() => AsyncTaskBuilders.AsyncTaskBuilder.Create();
        [MethodImpl(MethodImplOptions.NoInlining)] internal static AsyncVoidBuilders.AsyncVoidBuilder CreateDefaultState() => AsyncVoidBuilders.AsyncVoidBuilder.Create();

        // The project opening waits for the window's start to have run (ShowProject).
        [MethodImpl(MethodImplOptions.NoInlining)] private System.Threading.Tasks.Task GetWorkflowTask() => RunWorkflowAsync();
    }
}

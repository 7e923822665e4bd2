/*
 * Connects a main form, a canvas, a chart document and a map model to a ProjectPresenter, and
 * turns their buttons, hotkeys and mouse wheel into project actions. The constructor wires every
 * command group to its handler. AttachTo must supply the ProjectPresenter before the Document,
 * Canvas and Model setters run, because each setter attaches to a part of it. Change events from
 * those three objects write their values back into the presenter, refresh tree highlights and
 * redraw, then raise ObjectChanged, which rebuilds the window title and content panel. The slot
 * shown in the content panel is kept as shared state, and the save and delete commands act on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using App.DynamicBinding;
using App.Drawing;
using App.Graphing.Data;
using App.Graphing.Projects;
using App.Options;
using AssistHost;
using Controls.Checkable;
using ChildSources;
using ClickableControls;
using Lifecycle;
using ControlGroups;
using Controls2;
using DependencyInjection;
using DialogControls;
using Docking.Hotkeys;
using DumpDiffView;
using Enumerations;
using ErrorReporting;
using FileBuffers;
using GradientPanels;
using Indexing;
using Layout;
using Deferred;
using Localization2;
using Localization3;
using SollaBex.Mod.Installer;
using EntityMapping;
using Persistence.Storage;
using ParentRefs;
using SollaBex2;
using Presentation;
using ProjectWorkspace;
using ScrollDialogs;
using ValueEncoding2;
using MapSettingsForm = App.MapSettings.MainForm;

namespace DocumentViewer
{
    /// <summary>
    /// Acts as the controller for one ProjectPresenter. Handlers pass ObjectChanged with a null
    /// EventArgs, so subscribers must not rely on the argument.
    /// </summary>
    public class DocumentPresenter : Controllers.IController<ProjectPresenter>
    {
        /// <summary>
        /// Lazy, so the search presenter is only created when Ctrl+T first asks for its Value.
        /// </summary>
        private readonly LazyValue<EntityMappingPresenter> documentSearchPresenter;
        public object UserData;
        public object Context;
        private DiffNodeController canvas;
        private MapDocumentNode model;
        private ProjectPresenter controlled;
        /// <summary>
        /// Slot currently shown in the content panel. ShowSlot sets it and HideContentPanel clears
        /// it, and the save and delete commands return early while it is null.
        /// </summary>
        private LayoutSlot currentSlot;
        private ChartBridge document;
        private bool enabled;

        public event EventHandler ObjectChanged;

        public DocumentPresenter(AsyncSnapshotHost mainForm, LazyValue<EntityMappingPresenter> documentSearchPresenter, IEnumerable<ComponentHost> assists)
        {
            this.documentSearchPresenter = documentSearchPresenter;
            ScrollState = new CheckGroup();
            ScrollState.Action += OnScrollStateChanged;

            ControlManager outline = new ControlManager();
            outline.SetDialog(new CacheViewerForm());
            outline.SetLabel(StringTable.GetFormatName(36920));
            Outline = outline;
            Outline.Action += OnOutlineApplied;

            this.MainForm = mainForm;
            MainForm.MouseWheel += OnMainFormMouseWheel;
            // Subscribing to its own event makes every ObjectChanged raised below also refresh the
            // title through UpdateTitle.
            this.ObjectChanged += OnObjectChanged;

            SaveCommand = new ControlGroup();
            SaveCommand.Action += OnSaveCommand;
            DeleteCommand = new ControlGroup();
            DeleteCommand.Action += OnDeleteCommand;
            this.currentSlot = null;
            PrintCommand = new ControlGroup();
            PrintCommand.Action += OnPrintCommand;
            BookmarkCommand = new ControlGroup();
            BookmarkCommand.Action += OnBookmarkCommand;
            SaveAsCommand = new ControlGroup();
            SaveAsCommand.Action += OnSaveAsCommand;
            ZoomCommand = new ControlGroup();
            ZoomCommand.Action += OnZoomCommand;

            ServiceLocator<DocumentPresenter> locator = new ServiceLocator<DocumentPresenter>(this);
            // Factories run when a service is requested, so they cast whatever Model holds at that
            // time, not at construction.
            locator.RegisterFactory<TreeSynchronizer>(presenter => (TreeSynchronizer)presenter.Model.Maps.Controlled);
            locator.RegisterFactory<BufferedFile>(presenter => (BufferedFile)presenter.Model.Storage.Controlled.GetSource());
            Loader = new AssistManager(locator, assists);

            this.Undo = new ControlGroup();
            Undo.Action += OnUndo;
            this.Redo = new ControlGroup();
            Redo.Action += OnRedo;

            // Canvas and controlled are still unset here, so UpdateTitle's try block throws and is
            // swallowed, leaving only the version text in the title.
            UpdateTitle();
            RegisterHotkeys();
        }

        #region Properties

        public ProjectSession History { get; set; }

        public ChartBridge Document
        {
            get { return document; }
            set
            {
                // A null assignment is ignored and keeps the previous document. The Canvas and
                // Model setters have no such guard.
                if (value == null)
                    return;
                document = value;
                document.Parent = this;
                // Dereferences controlled, so AttachTo must have run before a document is
                // assigned. The same holds for Canvas and Model.
                document.AttachTo(controlled.View);
                document.ObjectChanged += OnDocumentChanged;
            }
        }

        public DiffNodeController Canvas
        {
            get { return canvas; }
            set
            {
                canvas = value;
                canvas.Parent = this;
                canvas.AttachTo(controlled.GetSelection());
                canvas.ObjectChanged += OnCanvasChanged;
            }
        }

        public MapDocumentNode Model
        {
            get { return model; }
            set
            {
                model = value;
                model.AttachTo(controlled.Project);
                model.Parent = this;
                // Prepares the assist loader with a folder under the user's local application data
                // each time a model is assigned.
                Loader.PrepareStartupFolder(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), StringTable.GetFormatName(36946)));
                model.ObjectChanged += OnModelChanged;
            }
        }

        public ControlGroup ZoomCommand { get; private set; }

        public CheckGroup ScrollState { get; private set; }

        public ControlManager Outline { get; private set; }

        public GradientPanel ContentPanel { get; set; }

        public ControlGroup SaveCommand { get; private set; }

        public ControlGroup DeleteCommand { get; private set; }

        public GradientPanel SidePanel { get; set; }

        public ControlGroup PrintCommand { get; private set; }

        public ControlGroup BookmarkCommand { get; private set; }

        public ControlGroup SaveAsCommand { get; private set; }

        public AsyncSnapshotHost MainForm { get; private set; }

        public AssistManager Loader { get; private set; }

        public AutocompleteStore Settings { get; private set; }

        public ControlGroup Undo { get; private set; }
        public ControlGroup Redo { get; private set; }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public ProjectPresenter Controlled
        {
            get { return controlled; }
        }

        #endregion

        #region Hotkeys

        private void RegisterHotkeys()
        {
            MainForm.RegisterHotkey(new KeyCombination(Keys.Control, Keys.T), OpenSearch);
            MainForm.RegisterHotkey(new KeyCombination(Keys.Alt, Keys.Return), ReflowDocument);
            MainForm.RegisterHotkey(new KeyCombination(Keys.None, Keys.Escape), RefreshMainForm);
        }

        public void BindShortcut(KeyCombination combination, Action action)
        {
            MainForm.RegisterHotkey(combination, action);
        }

        private void RefreshMainForm()
        {
            MainForm.Update();
            MainForm.Invalidate();
        }

        private void ReflowDocument()
        {
            Document.ReflowLayout();
        }

        private void OpenSearch()
        {
            documentSearchPresenter.Value.Show();
        }

        #endregion

        #region History

        private void OnRedo(IClickable sender)
        {
            // At the end of the history nothing is loaded. Undo below guards the start the same
            // way.
            if (!History.History.HasNext)
                return;

            History.LoadProjectState(History.History.Next());
        }

        private void OnUndo(IClickable sender)
        {
            if (!History.History.HasPrevious)
                return;

            History.LoadProjectState(History.History.Previous());
        }

        #endregion

        #region Tree and commands

        public void RefreshTree()
        {
            // Assists are invoked before the tree is read. An empty or null node list leaves the
            // existing highlight maps untouched.
            Loader.InvokeAssists();
            List<TreeNode> allNodes = Model.Maps.GetTreeView().GetAllNodes();
            if (allNodes == null || allNodes.Count <= 0)
                return;

            Document.BuildHighlightMaps(allNodes);
        }

        private void OnSaveAsCommand(IClickable sender)
        {
            if (Canvas.GetSelected() == null)
                return;

            PageNavigator page = null;
            // Selects the canvas's node in the tree before the dialog opens, so the dialog starts
            // on the current selection.
            Model.Maps.GetTreeView().SelectedNode = Canvas.GetSelectedTreeNode();
            if (MapSettingsForm.ShowPageDialog(Loader, Canvas.GetSelected(), Canvas.GetSelectedTreeNode(), Model.Maps.GetTreeView(), out page) != DialogResult.OK)
                return;

            // Only an OK result with the returned page reaches this point. Any other result leaves
            // the canvas unchanged.
            Canvas.ApplyChange(page, false);
            Canvas.BuildContextMenu();
        }

        private void OnBookmarkCommand(IClickable sender)
        {
            if (Canvas.GetSelected() == null)
                return;

            Canvas.ApplyChange(Canvas.GetSelected(), true);
        }

        private void OnPrintCommand(IClickable sender)
        {
            if (Canvas.GetSelected() == null)
                return;

            // Runs BuildCanvasMenu through the history so it is recorded under a label formatted
            // with the canvas name.
            History.ExecuteAction(BuildCanvasMenu, string.Format(StringTable.GetFormatName(36970), Canvas.Controlled.Name), false, false);
        }

        private void OnZoomCommand(IClickable sender)
        {
            Document.Activate();
            int rows = Canvas.GetRowsBinding().Controlled.Size;
            int columns = Canvas.GetColumnsBinding().Controlled.Size;
            // Enforces a minimum grid. For example, 10 rows by 20 columns gives 200 cells, which
            // is under 480, so the counters are reset to 16 by 30, exactly 480 cells. A grid of 20
            // by 30 is left as it is.
            if (rows * columns < 480)
            {
                Canvas.GetRowsBinding().GetCounter().Value = 16L;
                Canvas.GetColumnsBinding().GetCounter().Value = 30L;
            }

            // Bounds are taken from the selected item's format code range, truncated to long.
            Canvas.GetUpperBound().Value = (long)Canvas.Controlled.GetFormatCode().Maximum;
            Canvas.GetLowerBound().Value = (long)Canvas.Controlled.GetFormatCode().Minimum;
            Canvas.GetValueBinding().GetAmountLabel().Text = StringTable.GetFormatName(37020);
            Canvas.GetValueBinding().GetTotalLabel().Text = StringTable.GetFormatName(37042);
            Canvas.GetValueBinding().GetCodeLabel().Text = StringTable.GetFormatName(37064);
            // ResetView hides the view, unchecks scroll state and raises ObjectChanged before the
            // layout is adjusted.
            ResetView();

            if ((SollaBexLauncher.GetOptions()[ResourceIndex.Viewer] as ViewerSettings).AutoSwitchTo2DDumpView)
                Document.Layout.SetActive(true);

            Document.Layout.SetVisibility(false);
            Document.Deactivate();
            Document.Redraw();
        }

        private void OnDeleteCommand(IClickable sender)
        {
            if (currentSlot == null)
                return;

            // Deletion needs a Yes answer. Any other answer returns before the history is touched.
            if (MessageBox.Show((SollaBexLauncher.GetOptions()[ResourceIndex.Viewer] as ViewerSettings).Language.GetWarningMessage(WarningCode.SlotDeleteConfirm), StringTable.GetFormatName(37070), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            // Runs InsertSlotActions as a recorded history action, then reapplies control states
            // so the document reflects it.
            History.ExecuteAction(InsertSlotActions, string.Format(StringTable.GetFormatName(37094)), false, false);
            Document.ApplyControlStates();
        }

        private void OnSaveCommand(IClickable sender)
        {
            if (currentSlot == null)
                return;

            if (MessageBox.Show((SollaBexLauncher.GetOptions()[ResourceIndex.Viewer] as ViewerSettings).Language.GetWarningMessage(WarningCode.SlotSaveConfirm), StringTable.GetFormatName(37140), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            // The history label includes the name of the current slot's owner.
            History.ExecuteAction(AddSlotActions, string.Format(StringTable.GetFormatName(37164), currentSlot.GetOwner().Name), false, false);
            Document.ApplyControlStates();
        }

        #endregion

        #region Title and content panel

        private void OnObjectChanged(object sender, EventArgs e)
        {
            UpdateTitle();
        }

        public void UpdateTitle()
        {
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            string versionText = string.Format(StringTable.GetFormatName(37234), version.Major, version.Minor, version.Build);
            // The base title is set before the try block, so if any later step throws, the window
            // still shows the version text.
            MainForm.Text = StringTable.GetFormatName(37284) + versionText;

            try
            {
                // An empty canvas name hides the content panel. This clears currentSlot and
                // disables the save and delete commands. The side panel and save-as command are
                // also turned off when nothing is selected.
                if (string.IsNullOrEmpty(Canvas.Controlled.Name))
                {
                    HideContentPanel();
                    if (Canvas.GetSelected() == null && SidePanel != null)
                    {
                        SidePanel.Visible = false;
                        SaveAsCommand.SetAllEnabled(false);
                    }
                }
                else
                {
                    MainForm.Text = MainForm.Text
                        + StringTable.GetFormatName(37310)
                        + Canvas.Controlled.Name
                        + StringTable.GetFormatName(37316)
                        + Canvas.Controlled.GetTitle()
                        + StringTable.GetFormatName(37324)
                        + Canvas.Controlled.GetTitle2()
                        + StringTable.GetFormatName(37334);
                    UpdateContentPanel();
                    if (Canvas.GetSelected() != null && SidePanel != null)
                    {
                        SidePanel.Visible = true;
                        SaveAsCommand.SetAllEnabled(true);
                    }
                }

                // An extra suffix marks the title while the presenter's view is visible.
                if (controlled.GetVisible())
                    MainForm.Text = MainForm.Text + StringTable.GetFormatName(37340);
            }
            catch (Exception)
            {
            }
        }

        private void UpdateContentPanel()
        {
            try
            {
                // A null reference here, from ComputeSpan or from a null slot reaching ShowSlot,
                // falls back to hiding the panel and clearing the slot.
                LayoutSlot slot = Canvas.ComputeSpan();
                ShowSlot(slot);
            }
            catch (NullReferenceException)
            {
                HideContentPanel();
            }
        }

        private void ShowSlot(LayoutSlot slot)
        {
            // Without a content panel the slot is not recorded, so the save and delete commands
            // stay inert.
            if (ContentPanel == null)
                return;

            ContentPanel.BottomText = StringTable.GetFormatName(37368) + slot.GetIndex();
            ContentPanel.Show();
            currentSlot = slot;
            // Detaches the panel from its current container before adding it to the main form's
            // tab page, so it moves to the tab page.
            if (ContentPanel.Parent != null)
                ContentPanel.Parent.Controls.Remove(ContentPanel);

            MainForm.GetTabPage().Controls.Add(ContentPanel);
        }

        private void HideContentPanel()
        {
            // Cleared before the null check, so hiding always disables slot commands, even when no
            // panel exists.
            currentSlot = null;
            if (ContentPanel == null)
                return;

            ContentPanel.Visible = false;
        }

        #endregion

        #region Main window state handling, scroll wheel support

        private void OnMainFormMouseWheel(object sender, MouseEventArgs e)
        {
            // While scroll state is checked the wheel does not move the address, and a zero delta
            // does nothing.
            if (ScrollState.IsChecked())
                return;
            if (e.Delta == 0)
                return;

            int position = (int)Canvas.Address.Value;
            // Integer arithmetic. For example, a delta of 120 with speed 4 gives a step of 120.
            // Scrolling up moves the address back by the step. Scrolling down gives a negative
            // step, so the address moves forward.
            int step = e.Delta * (SollaBexLauncher.GetOptions()[ResourceIndex.Viewer] as ViewerSettings).MainScrollSpeed / 4;
            if (e.Delta >= 0)
            {
                if (position < position - step)
                    return;
                // For example, position 100 with step 120 gives -20, which is clamped to 0.
                position -= step;
                if (position < 0)
                    position = 0;
            }
            else
            {
                // When the new position would reach or pass the maximum, the wheel event is
                // ignored instead of clamped. For example, position 50 with step -120 and maximum
                // 1000 gives 170, which is applied.
                if (Canvas.Address.GetMaximum() <= position - step)
                    return;
                position -= step;
                if (position > Canvas.Address.GetMaximum())
                    position = (int)Canvas.Address.GetMaximum();
            }

            Canvas.Address.Value = position;
            Document.Redraw();
        }

        private void OnOutlineApplied(IClickable sender)
        {
            // The pending value must be a dictionary of options keyed by ResourceIndex. Otherwise
            // the cast throws.
            Dictionary<ResourceIndex, IPersistable> options = (Dictionary<ResourceIndex, IPersistable>)Outline.GetPendingValue();
            SollaBexLauncher.SetOptionsByKind(options);
            Document.DetachHandlers();
            // Handlers are detached and control states reapplied before the options are saved to
            // storage.
            Document.ApplyControlStates();
            SollaBexLauncher.SaveAllOptions();
        }

        private void OnScrollStateChanged(ICheckable sender)
        {
            // Checking the scroll state starts the load prompt. Unchecking hides the presenter's
            // view and refreshes the title.
            if (sender.Checked)
            {
                PromptSave();
                return;
            }

            controlled.SetVisible(false);
            if (ObjectChanged != null)
                ObjectChanged(this, null);
            Document.Redraw();
        }

        public void ResetView()
        {
            controlled.SetVisible(false);
            ScrollState.SetChecked(false);
            Document.Redraw();
            if (ObjectChanged == null)
                return;

            ObjectChanged(this, null);
        }

        public void PromptSave()
        {
            // With a right attachment present, the view is shown and scroll state checked even
            // before the left attachment is examined.
            if (Model.Storage.GetRightAttachment().Controlled != null)
            {
                controlled.SetVisible(true);
                ScrollState.SetChecked(true);
                if (ObjectChanged != null)
                    ObjectChanged(this, null);
                Document.Redraw();
            }

            // With no left attachment the user is informed and nothing is loaded.
            if (Model.Storage.GetLeftAttachment().Controlled == null)
            {
                MessageBox.Show((SollaBexLauncher.GetOptions()[ResourceIndex.Viewer] as ViewerSettings).Language.GetWarningMessage(WarningCode.NothingToLoad), StringTable.GetFormatName(37402), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            DialogResult result = MessageBox.Show((SollaBexLauncher.GetOptions()[ResourceIndex.Viewer] as ViewerSettings).Language.GetWarningMessage(WarningCode.LoadConfirm), StringTable.GetFormatName(37426), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result != DialogResult.Yes)
                return;

            // Raises the storage's action only after the user answers Yes, then shows the view.
            Model.Storage.GetEventSource().RaiseAction();
            controlled.SetVisible(true);
            if (ObjectChanged != null)
                ObjectChanged(this, null);
            Document.Redraw();
        }

        public void CloseLoader()
        {
            Loader.ReleaseAll();
            ErrorReporter.ClearCache();
        }

        #endregion

        #region Page handling

        internal bool CanHandle(PageNavigator page)
        {
            if (page == null)
                return false;

            // When both page sizes are 1, the value is edited in place through TryOpen and false
            // is returned. When exactly one is 1, the layout is activated. Otherwise the layout is
            // reset if the option asks for it. Both of these cases return true.
            if (page.Page.Size == 1 && page.PendingPage.Size == 1)
            {
                TryOpen(page);
                return false;
            }

            if (page.Page.Size == 1 || page.PendingPage.Size == 1)
            {
                Document.Layout.SetActive(true);
                return true;
            }

            if ((SollaBexLauncher.GetOptions()[ResourceIndex.Viewer] as ViewerSettings).AutoSwitchToSizable)
                Document.Layout.Reset();

            return true;
        }

        internal void TryOpen(PageNavigator page)
        {
            // PromptSave may leave scroll state unchecked, for example when there is no right
            // attachment. In that case the value dialog is skipped.
            PromptSave();
            double value = 0d;
            if (!ScrollState.IsChecked())
                return;

            if (ScrollValueDialog.ShowValueDialog(page, Model.Storage.Controlled, out value) == DialogResult.Yes)
            {
                // Writes the entered value at the page address, encoded with the page's format
                // code into the model's storage.
                ValueEncoder encoder = new ValueEncoder(Model.Storage.Controlled, page.GetFormatCode());
                encoder.WriteValueBytes(page.Address, value);
            }

            // Reached after the dialog whatever the user chose, so the view is always reset
            // afterwards.
            ResetView();
        }

        #endregion

        #region Presenter

        public void AttachTo(ProjectPresenter presenter)
        {
            // Stored first, because the property setters and change handlers all dereference
            // controlled.
            controlled = presenter;
            if (Model != null)
                Model.AttachTo(presenter.Project);
            if (Canvas != null)
                Canvas.AttachTo(presenter.GetSelection());
            // Tree refresh and redraw need a document, so they are skipped until one is assigned.
            if (Document == null)
                return;

            RefreshTree();
            Document.Redraw();
        }

        private void OnDocumentChanged(object sender, EventArgs e)
        {
            controlled.View = document.Controlled;
            if (ObjectChanged == null)
                return;

            ObjectChanged(this, null);
        }

        private void OnCanvasChanged(object sender, EventArgs e)
        {
            controlled.SetSelection(canvas.Controlled);
            // Page size for the address scroller is rows times columns times bytes per value. For
            // example, 16 × 30 × 4 = 1920. It is only updated when the model's actions have a
            // source or a target.
            if (Model.Controlled.GetActions().GetSource() != null || Model.Controlled.GetActions().GetTarget() != null)
            {
                canvas.Address.SetLargeChange((int)(canvas.GetRowsBinding().GetCounter().Value * canvas.GetColumnsBinding().GetCounter().Value * canvas.GetValueBinding().Controlled.NumBytes));
                RefreshTree();
                Document.Redraw();
            }

            if (ObjectChanged == null)
                return;

            ObjectChanged(this, null);
        }

        private void OnModelChanged(object sender, EventArgs e)
        {
            controlled.Project = model.Controlled;
            if (controlled.Project.GetActions().GetSource() != null)
            {
                // A source in the model's actions resets the address minimum to 0 and recalculates
                // the canvas size before the tree is refreshed.
                Canvas.Address.SetMinimum(0L);
                Canvas.RecalculateSize();
            }

            if (controlled.Project.GetActions().GetSource() != null || controlled.Project.GetActions().GetTarget() != null)
            {
                RefreshTree();
                Document.Redraw();
                Loader.InvokeAssists();
            }

            if (ObjectChanged == null)
                return;

            ObjectChanged(this, null);
        }

        private void BuildCanvasMenu()
        {
            Canvas.BuildContextMenu();
        }

        private void InsertSlotActions()
        {
            // Inserts the model's actions into the slot owner at the slot's span. The delete
            // command runs this through the history.
            currentSlot.GetOwner().InsertAt(currentSlot.GetSpan(), Model.Controlled.GetActions());
        }

        private void AddSlotActions()
        {
            // Appends the model's actions to the slot owner. The save command runs this through
            // the history.
            currentSlot.GetOwner().AddItem(model.Controlled.GetActions());
        }

        #endregion
    }
}

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Injection.Kernels;
using App.Injection.Resolution;
using App.Graphing;
using App.MapTree;
using App.Scrolling2;
using CheckBoxControls;
using Docking.Items;
using Docking.Native;
using GradientPanels;
using ListBrowser;
using ObjectListForms;
using ProjectLoading;
using RepeatGradientButtons;
using SpinnerControls;
using TextBoxControls;

namespace App.DynamicBinding
{
    // The main window's constructor, its controls (InitializeComponent) and its docking area.
    public partial class AsyncSnapshotHost
    {
        // Controls the other parts use by these names; InitializeComponent below makes them.
        private object reciprocalItem;
        private object layoutTabs;
        private object balloonToolTip;
        private object slotPanel;
        private object redoToolItem;

        // The window's frame: menus, tool strip, the document panel the docking area hosts, the
        // page panel, and the docking area once the window is loaded.
        private MenuStrip mainMenu;
        private ToolStrip toolBar;
        private Panel documentPanel;
        private object dockingArea;

        /// <summary>
        /// The main window of a signed-in user (StartupController): the session and project
        /// loader come from the start; the window's services live in the program's kernel, which
        /// also hands the window itself to the editor presenter and the menus.
        /// </summary>
        public AsyncSnapshotHost(ProjectService service, ProjectLoader loader)
        {
            hostContext = service;
            loadLock = loader;
            panelsLock = App.Injection2.ServiceLocator.Kernel;
            // Bound before the controls are made and before anything is taken from the kernel, so
            // services needing the window or the session get these instances rather than new ones.
            panelsLock.Bind<AsyncSnapshotHost>().ToConstant(this);
            panelsLock.Bind<ProjectService>().ToConstant(service);
            InitializeComponent();
        }

        /// <summary>
        /// A menu the solutions side adds (MainMenuPresenter): it goes on the main menu bar.
        /// </summary>
        internal void AttachMenu(ToolStripMenuItem menu)
        {
            // Attaching the same menu twice leaves one entry on the bar.
            if (!mainMenu.Items.Contains(menu))
                mainMenu.Items.Add(menu);
        }

        internal void DetachMenu(ToolStripMenuItem menu)
        {
            mainMenu.Items.Remove(menu);
        }

        internal MenuStrip GetMainMenu() => mainMenu;

        /// <summary>
        /// The docking area: the document panel in the middle, the kernel's four panels (history
        /// list, difference list, 3D view, text view) around it as the saved layout has them, and
        /// one item per panel in the window menu. It hosts WPF, so it is made when the window is
        /// loaded rather than with its controls.
        /// </summary>
        private void CreateDockingArea()
        {
            // Only the first call builds; another would lay a second area over the first and
            // register the four panels again.
            if (dockingArea != null)
                return;
            global::Docking.DockableContentHost host = new global::Docking.DockableContentHost(documentPanel, panelsLock.Get<SollaBex.AppConfiguration>());
            host.RegisterForm(panelsLock.Get<ListBrowserForm>());
            host.RegisterForm(panelsLock.Get<ObjectListForm>());
            host.RegisterForm(panelsLock.Get<GraphForm>());
            host.RegisterForm(panelsLock.Get<Themes.StyledTextForm>());
            FentaNia.DockingArea area = new FentaNia.DockingArea();
            area.Dock = DockStyle.Fill;
            // Brought to the front after being added, so WinForms docks it last and it fills only
            // what the menu, tool strip and status panel leave.
            Controls.Add(area);
            area.BringToFront();
            area.Initialize(host);
            BuildDockMenu(host.GetAllDockableForms().Values);
            dockingArea = area;
        }

        /// <summary>
        /// Docked controls are added Fill ones first: WinForms docks the last-added first, so the
        /// menu sits above the tool strip and the tabs get only the room the tree, page and side
        /// panels leave.
        /// </summary>
        private void InitializeComponent()
        {
            Color back = Color.FromArgb(40, 40, 40);
            Color fore = Color.FromArgb(224, 224, 224);
            disposable = new Container();
            balloonToolTip = new ToolTip((IContainer)disposable) { IsBalloon = true };
            SuspendLayout();

            // Menus. Their items go into the editor's command groups when the layout is restored.
            mainMenu = new MenuStrip { BackColor = back, ForeColor = fore };
            ToolStripMenuItem file = NewMenu("File");
            ToolStripMenuItem edit = NewMenu("Edit");
            ToolStripMenuItem view = NewMenu("View");
            ToolStripMenuItem navigate = NewMenu("Navigate");
            ToolStripMenuItem format = NewMenu("Format");
            ToolStripMenuItem window = NewMenu("Window");
            automationState = window;
            mainMenu.Items.AddRange(new ToolStripItem[] { file, edit, view, navigate, format, window });

            file.DropDownItems.Add(NewItem("Open project...", OnExportClicked));
            file.DropDownItems.Add(NewItem("New project from dump...", OnValueChanged));
            file.DropDownItems.Add(NewItem("Save", SaveMenuItem_Click));
            file.DropDownItems.Add(new ToolStripSeparator());
            file.DropDownItems.Add(NewItem("Import dump as version...", OnDockLayout));
            file.DropDownItems.Add((ToolStripItem)(clipState = NewItem("Save version...")));
            file.DropDownItems.Add((ToolStripItem)(maskState = NewItem("Switch version...")));
            file.DropDownItems.Add((ToolStripItem)(vectorState = NewItem("Upload project")));
            file.DropDownItems.Add((ToolStripItem)(keyboardState = NewItem("Detect maps")));
            file.DropDownItems.Add(NewItem("Solutions...", OnSelectionChanged));
            file.DropDownItems.Add(new ToolStripSeparator());
            file.DropDownItems.Add((ToolStripItem)(ribbonState = NewItem("Options...")));
            file.DropDownItems.Add(NewItem("Change password...", OpenSession));
            file.DropDownItems.Add(NewItem("Exit", (s, e) => Close()));

            edit.DropDownItems.Add((ToolStripItem)(anchorHostState = NewItem("Undo")));
            edit.DropDownItems.Add((ToolStripItem)(autoHideHostState = NewItem("Redo")));
            edit.DropDownItems.Add(new ToolStripSeparator());
            edit.DropDownItems.Add((ToolStripItem)(badgeState = NewItem("Add value...")));
            edit.DropDownItems.Add((ToolStripItem)(watermarkState = NewItem("Change by percent...")));
            edit.DropDownItems.Add((ToolStripItem)(flyoutState = NewItem("Set value...")));
            edit.DropDownItems.Add(new ToolStripSeparator());
            edit.DropDownItems.Add((ToolStripItem)(popupState = NewItem("Restore original")));
            edit.DropDownItems.Add((ToolStripItem)(markerState = NewItem("Copy difference")));
            edit.DropDownItems.Add((ToolStripItem)(outlineState = NewItem("Copy change in percent")));
            edit.DropDownItems.Add((ToolStripItem)(hatchState = NewItem("Copy")));
            edit.DropDownItems.Add((ToolStripItem)(fillState = NewItem("Paste")));
            edit.DropDownItems.Add((ToolStripItem)(shellState = NewItem("Interpolate rows")));
            edit.DropDownItems.Add((ToolStripItem)(panelCache = NewItem("Fill selection")));
            edit.DropDownItems.Add((ToolStripItem)(commandTarget = NewItem("Interpolate selection")));
            edit.DropDownItems.Add((ToolStripItem)(sourceState = NewCheckable("Edit mode")));

            view.DropDownItems.Add((ToolStripItem)(overlayState = NewCheckable("Compare")));
            view.DropDownItems.Add((ToolStripItem)(lineState = NewItem("Zoom to page")));
            view.DropDownItems.Add((ToolStripItem)(hiddenTarget = NewCheckable("Tabbed views")));
            view.DropDownItems.Add((ToolStripItem)(valueState = NewCheckable("Split views")));
            view.DropDownItems.Add(NewItem("History", ActivateDockableForm));
            ((CheckableMenuItem)hiddenTarget).CheckedChanged += OnHostResize;
            ((CheckableMenuItem)valueState).CheckedChanged += OnHostMove;

            navigate.DropDownItems.Add((ToolStripItem)(firstTarget = NewItem("First map", null, "Home")));
            navigate.DropDownItems.Add((ToolStripItem)(easingState = NewItem("Next map", null, "PgDn")));
            navigate.DropDownItems.Add((ToolStripItem)(durationState = NewItem("Previous map", null, "PgUp")));
            navigate.DropDownItems.Add((ToolStripItem)(delayState = NewItem("Last map", null, "End")));
            navigate.DropDownItems.Add((ToolStripItem)(loopState = NewItem("Map menu", null, "Alt+Enter")));
            navigate.DropDownItems.Add(new ToolStripSeparator());
            navigate.DropDownItems.Add((ToolStripItem)(contentPane = NewItem("Step back")));
            navigate.DropDownItems.Add((ToolStripItem)(nodeState = NewItem("Step forward")));

            format.DropDownItems.Add((ToolStripItem)(linkState = NewCheckable("Signed")));
            format.DropDownItems.Add((ToolStripItem)(reciprocalItem = NewCheckable("Reciprocal")));
            format.DropDownItems.Add(new ToolStripSeparator());
            format.DropDownItems.Add((ToolStripItem)(hostState = NewCheckable("Byte")));
            format.DropDownItems.Add((ToolStripItem)(adapterState = NewCheckable("Word")));
            format.DropDownItems.Add((ToolStripItem)(proxyState = NewCheckable("Long")));
            format.DropDownItems.Add((ToolStripItem)(bridgeState = NewCheckable("Float")));
            format.DropDownItems.Add((ToolStripItem)(closeButton = NewCheckable("Swapped bytes")));

            // Tool strip.
            toolBar = new ToolStrip { BackColor = back, ForeColor = fore, GripStyle = ToolStripGripStyle.Hidden };
            toolBar.Items.Add(NewItem("Open", OnToolbarClicked));
            toolBar.Items.Add(NewItem("Save", OnSaveClicked));
            toolBar.Items.Add(NewItem("Import", OnHostValidated));
            toolBar.Items.Add((ToolStripItem)(gestureState = NewItem("Upload")));
            toolBar.Items.Add((ToolStripItem)(gaugeState = NewItem("Detect")));
            toolBar.Items.Add(new ToolStripSeparator());
            toolBar.Items.Add((ToolStripItem)(surfaceState = NewItem("Undo")));
            toolBar.Items.Add((ToolStripItem)(redoToolItem = NewItem("Redo")));
            toolBar.Items.Add((ToolStripItem)(iconSetState = NewItem("+")));
            toolBar.Items.Add((ToolStripItem)(styleState = NewItem("*")));
            toolBar.Items.Add((ToolStripItem)(resourceState = NewItem("=")));
            toolBar.Items.Add((ToolStripItem)(assetState = NewItem("Restore")));
            toolBar.Items.Add((ToolStripItem)(imageState = NewCheckable("Compare")));
            toolBar.Items.Add((ToolStripItem)(stackState = NewItem("Zoom")));

            // The map tree.
            EditableTreeView tree = new EditableTreeView();
            tree.Dock = DockStyle.Left;
            tree.Width = 260;
            tree.BackColor = back;
            tree.ForeColor = fore;
            SetTreeViewBorderStyle(tree, BorderStyle.None);
            SetHideSelection(tree, false);
            SetShowNodeToolTips(tree, true);
            shadowState = tree;

            // The page panel: address, page size, value format, scale and the difference commands.
            FlowLayoutPanel page = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 230, AutoScroll = true, BackColor = back, ForeColor = fore };
            clipboardState = NewSpinner(0, int.MaxValue, true);
            gridState = NewButton("<", true);
            footerHost = NewButton(">", true);
            docRegion = NewSpinner(1, 4096, false);
            dockAnchor = NewCheck("By page");
            dragOverlay = NewSpinner(1, 4096, false);
            activeTab = NewCheck("Rows axis");
            contentHost = NewSpinner(1, 4096, false);
            poolState = NewCheck("Columns axis");
            sideBar = NewText();
            captionState = NewText();
            resizeState = NewText();
            bottomSplitter = NewCheck("Signed");
            dropState = NewCheck("Reciprocal");
            anchorState = NewCheck("Byte");
            autoHideState = NewCheck("Word");
            contextState = NewCheck("Long");
            focusState = NewCheck("Float");
            rightSplitter = NewCheck("Swapped bytes");
            redoState = NewSpinner(int.MinValue, int.MaxValue, false);
            autoHideStrip = NewSpinner(int.MinValue, int.MaxValue, false);
            indexState = NewButton("Auto scale", false);
            iconPath = NewCheck("Skip equal values");
            cacheState = NewButton("Settings...", false);
            previewPane = NewButton("|<", false);
            columnState = NewButton("<", false);
            cellState = NewButton(">", false);
            frameState = NewButton(">|", false);
            leftDock = NewButton("Find...", false);
            floatingPane = NewButton("Save block...", false);
            page.Controls.AddRange(new Control[]
            {
                NewCaption("Address"), (Control)clipboardState, (Control)gridState, (Control)footerHost, (Control)docRegion, (Control)dockAnchor,
                NewCaption("Rows"), (Control)dragOverlay, (Control)activeTab, NewCaption("Columns"), (Control)contentHost, (Control)poolState,
                NewCaption("Factor"), (Control)sideBar, NewCaption("Offset"), (Control)captionState, NewCaption("Precision"), (Control)resizeState,
                (Control)bottomSplitter, (Control)dropState, (Control)anchorState, (Control)autoHideState, (Control)contextState, (Control)focusState, (Control)rightSplitter,
                NewCaption("Scale"), (Control)redoState, (Control)autoHideStrip,
                (Control)indexState, (Control)iconPath, (Control)cacheState, (Control)previewPane, (Control)columnState, (Control)cellState, (Control)frameState,
                (Control)leftDock, (Control)floatingPane,
            });

            // The side panel of the selected map (shown by the editor while a map is selected).
            GradientPanel side = new GradientPanel { Dock = DockStyle.Right, Width = 120, Visible = false, BackColor = back, ForeColor = fore };
            labelState = NewButton("Rebuild", false);
            fontState = NewButton("Bookmark", false);
            textState = NewButton("Save as page...", false);
            cursorState = NewButton("Properties...", false);
            FlowLayoutPanel sideButtons = new FlowLayoutPanel { Dock = DockStyle.Fill };
            sideButtons.Controls.AddRange(new Control[] { (Control)labelState, (Control)fontState, (Control)textState, (Control)cursorState });
            side.Controls.Add(sideButtons);
            titleState = side;

            // The slot panel (shown by the editor in the selected tab while a slot is open).
            GradientPanel slot = new GradientPanel { Dock = DockStyle.Bottom, Height = 48, Visible = false, BackColor = back, ForeColor = fore };
            recordState = NewButton("Delete slot", false);
            entryState = NewButton("Save slot", false);
            FlowLayoutPanel slotButtons = new FlowLayoutPanel { Dock = DockStyle.Fill };
            slotButtons.Controls.AddRange(new Control[] { (Control)recordState, (Control)entryState });
            slot.Controls.Add(slotButtons);
            slotPanel = slot;

            // The tab control with the map views (placed in their panel by the layout) and the
            // address scroll bar with the maps' ranges.
            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            TabPage views = new TabPage("Maps") { BackColor = back };
            Panel viewPanel = new Panel { Dock = DockStyle.Fill, BackColor = back };
            titlePrefix = viewPanel;
            RangeScrollBar addressBar = new RangeScrollBar { Dock = DockStyle.Right, ImageAlignment = ImageControls.ScrollOrientation.Vertical };
            addressBar.SetMaximum(int.MaxValue);
            rightDock = addressBar;
            views.Controls.Add(viewPanel);
            views.Controls.Add(addressBar);
            tabs.TabPages.Add(views);
            tabs.Selected += OnTabSelected;
            tabs.HandleCreated += ConfigureTabControl;
            layoutTabs = tabs;

            // The status panel: the two dumps' names and the map view's readouts.
            FlowLayoutPanel status = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 28, BackColor = back, ForeColor = fore };
            sidebarState = NewText();
            menuState = NewText();
            tabHostState = NewText();
            toolBarState = NewText();
            ribbonHostState = NewText();
            menuBarState = NewText();
            foreach (object box in new[] { sidebarState, menuState, tabHostState, toolBarState, ribbonHostState, menuBarState })
                ((TextBox)box).ReadOnly = true;
            status.Controls.AddRange(new Control[] { (Control)sidebarState, (Control)menuState, (Control)tabHostState, (Control)toolBarState, (Control)ribbonHostState, (Control)menuBarState });
            layerState = status;

            documentPanel = new Panel { Dock = DockStyle.Fill, BackColor = back };
            documentPanel.Controls.Add(tabs);
            documentPanel.Controls.Add(side);
            documentPanel.Controls.Add(page);
            documentPanel.Controls.Add(tree);

            Controls.Add(documentPanel);
            Controls.Add(status);
            Controls.Add(toolBar);
            Controls.Add(mainMenu);
            SetMainMenuStrip(this, mainMenu);
            SetKeyPreview(this, true);
            SetAutoScaleDimensions(this, new SizeF(6f, 13f));
            SetAutoScaleMode(this, AutoScaleMode.Font);
            SetClientSize(this, new Size(1280, 800));
            BackColor = back;
            ForeColor = fore;
            SetWindowState(this, FormWindowState.Maximized);
            Load += OnHostCommandAsync;
            AddFormClosingHandler(this, new FormClosingEventHandler(OnFormClosing));
            // The start screen stays hidden behind this window; closing it ends the program.
            FormClosed += (s, e) => Application.Exit();
            ResumeLayout(false);
            PerformLayout();
        }

        private static ToolStripMenuItem NewMenu(string text)
        {
            // 224, 224, 224 is the same foreground InitializeComponent gives the bar, so the
            // headers match the dark theme.
            return new ToolStripMenuItem(text) { ForeColor = Color.FromArgb(224, 224, 224) };
        }

        /// <summary>
        /// keys only sets the text shown beside the item; it binds no key.
        /// </summary>
        private static CheckableMenuItem NewItem(string text, EventHandler click = null, string keys = null)
        {
            CheckableMenuItem item = new CheckableMenuItem();
            item.AutoSize = true;
            item.Text = text;
            if (keys != null)
                item.ShortcutKeyDisplayString = keys;
            if (click != null)
                item.Click += click;
            return item;
        }

        private static CheckableMenuItem NewCheckable(string text)
        {
            CheckableMenuItem item = NewItem(text);
            item.CheckOnClick = true;
            return item;
        }

        private static GradientRepeatButton NewButton(string text, bool repeat)
        {
            GradientRepeatButton button = new GradientRepeatButton();
            button.Text = text;
            button.AutoSize = true;
            // Only the address step buttons repeat while held.
            button.RepeatOnHold = repeat;
            button.FlatStyle = FlatStyle.Flat;
            return button;
        }

        private static CustomCheckBox NewCheck(string text)
        {
            return new CustomCheckBox { Text = text, AutoSize = true };
        }

        private static CustomTextBox NewText()
        {
            return new CustomTextBox { Width = 100, BackColor = Color.FromArgb(64, 64, 64), ForeColor = Color.White, BorderStyle = BorderStyle.FixedSingle };
        }

        /// <summary>
        /// Example: the address spinner runs 0 to int.MaxValue in hex, the row, column and page
        /// size ones 1 to 4096.
        /// </summary>
        private static NumericSpinner NewSpinner(long minimum, long maximum, bool hex)
        {
            NumericSpinner spinner = new NumericSpinner { Width = 100, Hexadecimal = hex };
            spinner.Minimum = minimum;
            spinner.Maximum = maximum;
            return spinner;
        }

        private static Label NewCaption(string text)
        {
            return new Label { Text = text, AutoSize = true };
        }
    }
}

/*
 * Connects an editable tree view of map pages to a TreeSynchronizer model and to the document
 * presenter two levels above Parent. Three button groups open, save and apply. Open and save move
 * the synchronizer's snapshot bytes to and from a file. Apply, like the end of a drag, pushes the
 * tree's drop target into the presenter's canvas. Tree view events are wired in SetModel, so
 * Parent must be set before that call. When a model is attached or a drag starts, the document's
 * map entities go through pendingMaps to a background thread, which rebuilds them with the
 * MapBuilder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Addressing;
using App.Delegates;
using App.Docking;
using App.Drawing;
using App.Graphing.Addressing;
using App.Graphing.Data;
using App.Graphing.Formatting;
using App.Graphing.Matrices;
using App.Graphing.ProjectModels;
using App.MapTree;
using Attachments;
using Charting;
using Contexts2;
using Controllers;
using Controls2;
using Diagnostics;
using DocumentViewer;
using Documents;
using DumpDiffView;
using FileBuffers;
using Indexing;
using Items;
using Localization2;
using Localization3;
using SollaBex.Mod.Installer;
using NodeEvents;
using ParentRefs;
using SollaBex.Maps;
using SollaBex2;
using Text.Rendering;
using ClickableControls;
using FormCollection = Data.Refresh.FormCollection;

namespace App.Pages {
    public class PageEditor : IController<TreeSynchronizer> {
        /// <summary>
        /// Model for the tree. LoadDocument creates it if none exists yet, and AttachTo and each
        /// drag start replace it.
        /// </summary>
        private TreeSynchronizer synchronizer;
        private EditableTreeView treeView;
        /// <summary>
        /// Handoff from the UI thread to UpdateMapsLoop. QueueMaps sets it to a fresh list, and the
        /// loop resets it to null once it has taken the list.
        /// </summary>
        private List<MapEntity> pendingMaps;
        /// <summary>
        /// Starts unsignalled. QueueMaps sets it so the waiting loop wakes at once instead of at
        /// its one-second timeout, and it resets itself after each wait it releases.
        /// </summary>
        private readonly AutoResetEvent mapsReady;
        /// <summary>
        /// Backing delegate for ObjectChanged.
        /// </summary>
        private EventHandler changed;
        /// <summary>
        /// Each group fires its one handler for every control that SetModel adds to it.
        /// </summary>
        private ControlGroup applyGroup;
        private ControlGroup saveGroup;
        private ControlGroup openGroup;
        private SaveFileDialog saveDialog;
        private OpenFileDialog openDialog;
        private MapDocumentNode parent;
        /// <summary>
        /// Holds a MapBuilder, which UpdateMapsLoop casts back to so it can assign the maps.
        /// </summary>
        private FormCollection viewUpdater;
        private bool enabled;

        public SaveFileDialog GetSaveDialog() => saveDialog;

        public OpenFileDialog GetOpenDialog() => openDialog;

        public MapDocumentNode Parent {
            get => parent;
            set => parent = value;
        }

        /// <summary>
        /// Expects SetModel to have run: clears the synchronizer's children, rebinds the tree view
        /// to it and refreshes the chart document.
        /// </summary>
        public void LoadPages() {
            synchronizer.RemoveAllChildren();
            GetModel().BindModel(synchronizer);
            ((ChartBridge)((DocumentPresenter)Parent.Parent).Document).Refresh();
        }

        public FormCollection GetViewUpdater() => viewUpdater;

        public PageEditor() {
            mapsReady = new AutoResetEvent(false);

            applyGroup = new ControlGroup();
            applyGroup.Action += new SenderEventHandler<IClickable>(OnApplyClicked);
            saveGroup = new ControlGroup();
            saveGroup.Action += new SenderEventHandler<IClickable>(OnSaveClicked);
            openGroup = new ControlGroup();
            openGroup.Action += new SenderEventHandler<IClickable>(OnOpenClicked);

            saveDialog = new SaveFileDialog();
            saveDialog.AddExtension = true;
            // The filters are hidden strings; each placeholder names one pattern, all files.
            saveDialog.Filter = StringTable.GetFormatName(30470) + "|*.*";

            openDialog = new OpenFileDialog();
            openDialog.Filter = StringTable.GetFormatName(30518) + "|*.*";

            viewUpdater = new MapBuilder();

            // Started in the constructor, so the loop runs before any model is attached; while
            // pendingMaps is null it only waits.
            Thread mapThread = new Thread(new ThreadStart(UpdateMapsLoop));
            mapThread.Priority = ThreadPriority.BelowNormal;
            // A background thread, so the endless loop does not keep the process alive once the
            // main window has closed.
            mapThread.IsBackground = true;
            mapThread.Start();
        }

        /// <summary>
        /// Needs both a tree view and Parent; the tree creates the node for the chart document of
        /// the presenter.
        /// </summary>
        public PageNavigator CreateChild(AddressRulerControl control, int index) => (PageNavigator)treeView.CreateNode(control, index, (ChartBridge)((DocumentPresenter)Parent.Parent).Document);

        private void OnOpenClicked(IClickable sender) {
            // Removing before adding keeps a single subscription however many times the button is
            // clicked.
            openDialog.FileOk -= new CancelEventHandler(OnOpenFileOk);
            openDialog.FileOk += new CancelEventHandler(OnOpenFileOk);
            openDialog.ShowDialog();
        }

        private void OnOpenFileOk(object sender, CancelEventArgs e) => LoadDocument(openDialog.FileName);

        /// <summary>
        /// Reads the whole file into memory and restores it into the synchronizer, the reverse of
        /// OnSaveFileOk.
        /// </summary>
        public void LoadDocument(string path) {
            FileStream stream = null;

            try {
                try {
                    stream = new FileStream(path, FileMode.Open);

                    byte[] data = new byte[stream.Length];
                    stream.Read(data, 0, (int)stream.Length);
                    stream.Close();

                    // Created only on the first load, from the document model held by Parent.
                    if (synchronizer == null)
                        synchronizer = new TreeSynchronizer((DocumentModel2)Parent.Controlled);

                    synchronizer.RestoreSnapshot(data);

                    // Without a tree view yet, the restored model reaches the tree later through
                    // SetModel.
                    if (treeView != null)
                        treeView.BindModel(synchronizer);
                } catch (IOException) {
                    // File errors show a localized message from the viewer settings, and a
                    // LocalizedException shows its own text; other exceptions are not caught here.
                    MessageBox.Show((string)((LanguageInfo)(SollaBexLauncher.GetSettings()[ResourceIndex.Viewer] as ViewerSettings).Language).GetErrorMessage(ErrorCode.FileAccessError), StringTable.GetFormatName(30566), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                } catch (LocalizedException ex) {
                    MessageBox.Show(ex.ToString(), StringTable.GetFormatName(30590), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            } finally {
                // Dispose also covers the path where an exception came before Close.
                if (stream != null)
                    stream.Dispose();
                stream = null;
            }
        }

        private void OnSaveClicked(IClickable sender) {
            saveDialog.FileOk -= new CancelEventHandler(OnSaveFileOk);
            saveDialog.FileOk += new CancelEventHandler(OnSaveFileOk);
            saveDialog.ShowDialog();
        }

        private void OnSaveFileOk(object sender, CancelEventArgs e) {
            FileStream stream = null;

            try {
                try {
                    // FileMode.Create replaces an existing file; the bytes are the synchronizer's
                    // snapshot, which LoadDocument can restore.
                    stream = new FileStream(saveDialog.FileName, FileMode.Create);
                    byte[] data = (byte[])synchronizer.GetSnapshot();

                    stream.Write(data, 0, data.Length);
                    stream.Close();
                } catch (IOException) {
                    MessageBox.Show((string)((LanguageInfo)(SollaBexLauncher.GetSettings()[ResourceIndex.Viewer] as ViewerSettings).Language).GetErrorMessage(ErrorCode.FileAccessError), StringTable.GetFormatName(30566), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            } finally {
                if (stream != null)
                    stream.Dispose();
            }
        }

        /// <summary>
        /// Does nothing without a drop target or if the presenter cannot handle it. Otherwise it
        /// applies the target to the canvas, selects the hovered node there and asks the presenter
        /// to prompt for saving.
        /// </summary>
        private void OnApplyClicked(IClickable sender) {
            if (treeView.GetDropTarget() == null) {
                return;
            }

            if (!((DocumentPresenter)Parent.Parent).CanHandle((PageNavigator)treeView.GetDropTarget())) {
                return;
            }

            ((DiffNodeController)((DocumentPresenter)Parent.Parent).Canvas).ApplyChange((PageNavigator)treeView.GetDropTarget(), true);
            ((DiffNodeController)((DocumentPresenter)Parent.Parent).Canvas).SelectNode((TreeNode)treeView.GetHoverNode());
            ((DocumentPresenter)Parent.Parent).PromptSave();
        }

        public bool Enabled {
            get => enabled;
            set => enabled = value;
        }

        public EditableTreeView GetModel() => treeView;

        /// <summary>
        /// Parent must be set first, since the indicator style comes from the presenter above it.
        /// The tree's column widths, binding source and context menu handler become the apply, save
        /// and open triggers.
        /// </summary>
        public void SetModel(EditableTreeView view) {
            treeView = view;

            treeView.SetModel(synchronizer);
            treeView.SetIndicatorStyle((DocumentPresenter)Parent.Parent);

            applyGroup.AddControl(treeView.ColumnWidths);
            saveGroup.AddControl(treeView.DataBindingSource);
            openGroup.AddControl(treeView.ContextMenuHandler);

            treeView.NodeDragStarted += new EventHandler(OnNodeDragStarted);
            treeView.NodeDragEnded += new EventHandler(OnNodeDragEnded);
            treeView.NodeHovered += new EventHandler(OnNodeHovered);
            treeView.NodeDropped += new NodeEventHandler(OnNodeDropped);
            treeView.NodeEditRequested += new EventHandler(OnNodeEditRequested);
        }

        /// <summary>
        /// Needs a drop target. It proceeds with the docked layout hidden only while keyboard
        /// navigation is under way, and in that case it sets the layout inactive first.
        /// </summary>
        private void OnNodeEditRequested(object sender, EventArgs e) {
            if (treeView.GetDropTarget() == null)
                return;

            if (!((DockPanelHost)((ChartBridge)((DocumentPresenter)Parent.Parent).Document).Layout).IsVisible() && !treeView.IsKeyboardNavigating())
                return;

            if (!((DockPanelHost)((ChartBridge)((DocumentPresenter)Parent.Parent).Document).Layout).IsVisible())
                ((DockPanelHost)((ChartBridge)((DocumentPresenter)Parent.Parent).Document).Layout).SetActive(false);

            // The drop target goes to the canvas as a DataRecord; then the hovered node is
            // selected, scrolled into view and focused.
            if (treeView.GetDropTarget() != null)
                ((DiffNodeController)((DocumentPresenter)Parent.Parent).Canvas).SetAddressValue((DataRecord)treeView.GetDropTarget());

            treeView.SelectedNode = (TreeNode)treeView.GetHoverNode();
            treeView.SelectedNode.EnsureVisible();
            treeView.Focus();
        }

        /// <summary>
        /// Sets a display range for a dropped page from the data at its address in the source file
        /// and, if there is one, the target file.
        /// </summary>
        private void OnNodeDropped(PageNavigator page) {
            ObjectLink link = (ObjectLink)((AttachableBehavior)Parent.Storage).Controlled;

            MatrixWrapper source = (MatrixWrapper)((BufferedFile)link.GetSource()).CreateView(page.Address, page.Page.Size, page.PendingPage.Size, (DataFormatAdapter)page.GetFormatCode());
            double minimum = source.GetMinimum();
            double maximum = source.GetMaximum();

            if (link.GetTarget() != null) {
                MatrixWrapper target = (MatrixWrapper)((BufferedFile)link.GetTarget()).CreateView(page.Address, page.Page.Size, page.PendingPage.Size, (DataFormatAdapter)page.GetFormatCode());
                minimum = Math.Min(minimum, target.GetMinimum());
                maximum = Math.Max(maximum, target.GetMaximum());
            }

            // Widens the span by two thirds of its width on each side, then clamps it to the
            // format's limits. Example: data from 10 to 40 gives range 30, widened to -10 and 60;
            // a format with minimum 0 turns that into 0 and 60.
            double range = maximum - minimum;

            minimum -= range / 1.5;
            maximum += range / 1.5;

            if (minimum < ((DataFormatAdapter)page.GetFormatCode()).Minimum)
                minimum = ((DataFormatAdapter)page.GetFormatCode()).Minimum;

            if (maximum > ((DataFormatAdapter)page.GetFormatCode()).Maximum)
                maximum = ((DataFormatAdapter)page.GetFormatCode()).Maximum;

            // The lower bound goes to SetScale and the upper bound to SetOffset.
            page.SetScale(minimum);
            page.SetOffset(maximum);
        }

        /// <summary>
        /// Keeps the canvas selection on whichever tree node is hovered.
        /// </summary>
        private void OnNodeHovered(object sender, EventArgs e) => ((DiffNodeController)((DocumentPresenter)Parent.Parent).Canvas).SelectNode((TreeNode)GetModel().GetHoverNode());

        /// <summary>
        /// Same steps as OnApplyClicked, wrapped in activating and deactivating the chart document
        /// and followed by a refresh.
        /// </summary>
        private void OnNodeDragEnded(object sender, EventArgs e) {
            if (treeView.GetDropTarget() == null) {
                return;
            }

            if (!((DocumentPresenter)Parent.Parent).CanHandle((PageNavigator)treeView.GetDropTarget())) {
                return;
            }

            ((ChartBridge)((DocumentPresenter)Parent.Parent).Document).Activate();
            ((DiffNodeController)((DocumentPresenter)Parent.Parent).Canvas).ApplyChange((PageNavigator)treeView.GetDropTarget(), true);
            ((DiffNodeController)((DocumentPresenter)Parent.Parent).Canvas).SelectNode((TreeNode)treeView.GetHoverNode());
            ((DocumentPresenter)Parent.Parent).PromptSave();
            ((ChartBridge)((DocumentPresenter)Parent.Parent).Document).Deactivate();
            ((ChartBridge)((DocumentPresenter)Parent.Parent).Document).Refresh();
        }

        /// <summary>
        /// Adds a system collection named name holding copies of the given pages that have no
        /// source file entry with the same address, page size and pending page size.
        /// </summary>
        public void BuildMaps(string name, PageNavigator[] pages) {
            PageNavigator[] mapList = synchronizer.GetSourceFiles().ToArray();

            NodeCollection collection = new NodeCollection(name, (EntityCollection)((DocumentModel2)Parent.Controlled).Document);
            collection.System = true;
            collection.Name = name;

            // Example: if the source files hold a page at some address with sizes 16 and 16, a
            // given page with that address and both sizes is skipped, while one differing in any
            // of the three is copied.
            var newPages =
                from page in pages
                let addrmap = mapList.Where(map => map.Address == page.Address
                    && map.Page.Size == page.Page.Size
                    && map.PendingPage.Size == page.PendingPage.Size)
                where !addrmap.Any()
                select page;

            // Copies are added, not the given pages themselves; if nothing is left, an empty
            // collection is still added.
            foreach (PageNavigator page in newPages) {
                PageNavigator newMap = new PageNavigator(page);
                collection.AddEntry(newMap);
            }

            synchronizer.AddNode(collection);

            // Without a tree view the collection exists only in the model.
            if (treeView == null) {
                return;
            }

            treeView.BindModel(synchronizer);
        }

        /// <summary>
        /// User collections are marked non-system, unlike those built by BuildMaps.
        /// </summary>
        public void AddCollection(NodeCollection collection) {
            collection.System = false;
            synchronizer.AddNode(collection);

            if (treeView == null) {
                return;
            }

            treeView.BindModel(synchronizer);
        }

        private void OnNodeDragStarted(object sender, EventArgs e) {
            // Takes over whatever model the tree view now holds, refreshes the presenter's tree
            // and the chart, queues the maps for rebuilding and raises ObjectChanged.
            synchronizer = (TreeSynchronizer)treeView.GetModel();
            ((DocumentPresenter)Parent.Parent).RefreshTree();
            ((ChartBridge)((DocumentPresenter)Parent.Parent).Document).Refresh();
            QueueMaps();

            if (changed != null)
                changed(this, null);
        }

        private void QueueMaps() {
            // A new list on each call, so the worker keeps the list it took while a later call
            // replaces the field.
            pendingMaps = ((IEnumerable)((DocumentModel2)Parent.Controlled).Document).OfType<MapEntity>().ToList();
            mapsReady.Set();
        }

        /// <summary>
        /// Runs on its own below-normal background thread for the life of the process; the loop
        /// never exits and ends with the process.
        /// </summary>
        private void UpdateMapsLoop() {
            while (true) {
                if (pendingMaps != null) {
                    ((MapBuilder)viewUpdater).Maps = pendingMaps;
                    // Cleared before Update, so a list queued while Update runs is built next.
                    pendingMaps = null;
                    viewUpdater.Update();
                } else {
                    // Because of the one-second timeout, a list set without a signal is still
                    // picked up within a second.
                    mapsReady.WaitOne(1000);
                }
            }
        }

        /// <summary>
        /// Like a drag start but without the refreshes: takes the model, queues the maps and raises
        /// ObjectChanged with null event data.
        /// </summary>
        public void AttachTo(TreeSynchronizer model) {
            synchronizer = model;

            QueueMaps();

            if (changed != null)
                changed(this, null);
        }

        /// <summary>
        /// Requires a tree view; binds it to the current synchronizer.
        /// </summary>
        public void ConnectControlled() {
            treeView.BindModel(Controlled);
        }

        public TreeSynchronizer Controlled {
            get {
                return synchronizer;
            }
        }

        /// <summary>
        /// Custom accessors over the changed field; AttachTo and OnNodeDragStarted raise it with
        /// null EventArgs.
        /// </summary>
        public event EventHandler ObjectChanged
        {
            add { changed += value; }
            remove { changed -= value; }
        }

        // The names the open project node, the presenter and the map menus call the tree view by.
        public EditableTreeView GetTreeView() => treeView;

        internal EditableTreeView GetEditableTreeView() => treeView;
    }
}

/*
 * Binds a DocumentModel2 to its user interface actions, keeps its stored dumps, ECU session and
 * map tree in step, and manages saved versions of the edited ROM. The constructor wires six
 * ControlGroup actions to handlers. AttachTo must run before any handler, since they all go
 * through Controlled and Parent. Three child controllers (storage, ECU session, map editor) are
 * created on the first AttachTo and reused after that. Their change events write the child's value
 * back into the document and raise objectChanged. Versions are DiffRom objects built from the
 * source dump against some target bytes, then wrapped, attached and listed inside one
 * ProjectSession history action.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using App.Drawing;
using App.Dumps;
using App.Graphing.ProjectModels;
using App.MapTree;
using App.Pages;
using Attachments;
using Buffers.Bytes;
using CarReports;
using Contexts2;
using Dialogs;
using DocumentViewer;
using Documents;
using DumpDiffBytes;
using FileBuffers;
using Localization3;
using ModuleSelection;
using ParentRefs;
using SollaBex.Core;
using SollaBex.HttpApi.Tasks.DocumentTasks;
using ProjectData;
using ProjectInfoMapping;
using ProjectModels2;
using ProjectWorkspace;
using TextInputDialogs;
using VehicleDiagnostics;
using Content;
using LinkedTextControls;
using ClickableControls;
using Detector = Detection.IDetector;

namespace SollaBex.Mod.Installer
{
    public partial class MapDocumentNode : Controllers.IController<DocumentModel2>
    {
        public object ExtraData;

        /// <summary>
        /// When true, LoadDocumentAsync skips resetting highlights and reading the document, but it
        /// still raises objectChanged.
        /// </summary>
        public bool IsBusy = false;

        /// <summary>
        /// Held as object and cast back by the Controlled property; only AttachTo assigns it, so
        /// Controlled is null until then.
        /// </summary>
        object controlled;
        /// <summary>
        /// Raised with null arguments after a load and after each child controller change; every
        /// raise first checks for null, so having no subscribers is fine.
        /// </summary>
        EventHandler objectChanged;
        DocumentHost host;
        EcuSession ecuSession;

        Controls2.ControlGroup openAction;
        Controls2.ControlGroup refreshAction;
        Controls2.ControlGroup exportAction;
        Controls2.ControlGroup importAction;
        Controls2.ControlGroup validateAction;
        Controls2.ControlGroup clearAction;

        /// <summary>
        /// Assigned only through UseDetectors.
        /// </summary>
        IEnumerable<Detector> detectors;

        /// <summary>
        /// Each action is stored first and then subscribed through its getter, so the handler lands
        /// on the same instance that the getters later return.
        /// </summary>
        public MapDocumentNode()
        {
            // open
            SetOpenAction(new Controls2.ControlGroup());
            GetOpenAction().Action += OnOpenAction;

            // refresh
            SetRefreshAction(new Controls2.ControlGroup());
            GetRefreshAction().Action += OnRefreshAction;

            // export
            SetExportAction(new Controls2.ControlGroup());
            GetExportAction().Action += OnExportAction;

            // validate
            SetValidateAction(new Controls2.ControlGroup());
            GetValidateAction().Action += OnValidateAction;

            // import
            SetImportAction(new Controls2.ControlGroup());
            GetImportAction().Action += OnImportAction;

            // clear
            SetClearAction(new Controls2.ControlGroup());
            GetClearAction().Action += OnClearAction;
        }

        public DocumentHost GetHost()
        {
            return host;
        }

        public void SetHost(DocumentHost a)
        {
            host = a;
        }

        public AttachableBehavior Storage { get; private set; }

        public EcuSession GetEcuSession()
        {
            return ecuSession;
        }

        private void SetEcuSession(EcuSession a)
        {
            ecuSession = a;
        }

        public PageEditor Maps { get; private set; }

        public Controls2.ControlGroup GetOpenAction()
        {
            return openAction;
        }

        private void SetOpenAction(Controls2.ControlGroup a)
        {
            openAction = a;
        }

        public Controls2.ControlGroup GetRefreshAction()
        {
            return refreshAction;
        }

        private void SetRefreshAction(Controls2.ControlGroup a)
        {
            refreshAction = a;
        }

        public Controls2.ControlGroup GetExportAction()
        {
            return exportAction;
        }

        private void SetExportAction(Controls2.ControlGroup a)
        {
            exportAction = a;
        }

        public Controls2.ControlGroup GetImportAction()
        {
            return importAction;
        }

        private void SetImportAction(Controls2.ControlGroup a)
        {
            importAction = a;
        }

        public Controls2.ControlGroup GetValidateAction()
        {
            return validateAction;
        }

        private void SetValidateAction(Controls2.ControlGroup a)
        {
            validateAction = a;
        }

        public Controls2.ControlGroup GetClearAction()
        {
            return clearAction;
        }

        private void SetClearAction(Controls2.ControlGroup a)
        {
            clearAction = a;
        }

        public IEnumerable<Detector> GetDetectors()
        {
            return detectors;
        }

        private void SetDetectors(IEnumerable<Detector> value)
        {
            detectors = value;
        }

        public void UseDetectors(IEnumerable<Detector> detectors)
        {
            SetDetectors(detectors);
        }

        /// <summary>
        /// Hands the upload to RunActionAsync together with the clicked sender, which is passed
        /// through to the helper unchanged.
        /// </summary>
        private async void OnExportAction(IClickable sender)
        {
            await TaskExtensions2.TaskExtensions2.RunActionAsync(sender, new Func<Task>(UploadDescriptionAsync));
        }

        private void OnRefreshAction(IClickable sender)
        {
        }

        private void OnOpenAction(IClickable sender)
        {
        }

        /// <summary>
        /// Loads a dump file from disk and turns it into a new version that becomes the current
        /// target. A cancelled dialog or an empty file name returns before any file is read.
        /// </summary>
        public void ImportDumpFile()
        {
            string fileName = null;

            // Winforms execution
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = StringTable.GetFormatName(35488);
                if (dlg.ShowDialog() != DialogResult.Cancel)
                    fileName = dlg.FileName;
            }

            if (string.IsNullOrEmpty(fileName))
                return;

            // read dump
            DumpBuffer dump = new DumpBuffer(new DumpBinFileSerializer(fileName));
            // The diff compares the current source buffer (null if the source data is not a
            // DumpBuffer) with the bytes of the newly loaded dump.
            DiffRom diff = new DiffRom(Controlled.GetActions().GetSource().GetData() as DumpBuffer, (IEnumerable<byte>)dump);
            // Only the history delegate assigns this. The lines after ExecuteAction assume the
            // delegate has already run, because otherwise mod.CreateNode would be called on null.
            ProjectModelWrapper mod = null;

            ((ProjectSession)Parent.History).ExecuteAction(delegate
            {
                ((EntityCollection)Controlled.Document).Attach(diff);
                // The diff is attached to the document collection before the wrapper that refers
                // to it, and then the wrapper's inner model is attached as well.
                mod = new ProjectModelWrapper(StringTable.GetFormatName(35766), diff, (EntityCollection)Controlled.Document);
                ((EntityCollection)Controlled.Document).Attach((ContentNode)mod.GetInnerModel());
                Controlled.Versions.Add(mod);
            }, StringTable.GetFormatName(35512), true, true);

            // The new version becomes the edit target. The right storage slot's editor then shows
            // the full file path, and the view is redrawn to show the new target.
            Controlled.GetActions().SetTarget(new BufferedFile((ByteBuffer)((BufferedFile)mod.CreateNode()).GetData()));
            ((ControlGroup)((CarReportController)Storage.GetRightAttachment()).GetEditor()).Text = fileName;
            ((ChartBridge)Parent.Document).RefreshView();
        }

        /// <summary>
        /// Makes an existing version the edit target. If the dialog is cancelled or no module is
        /// selected, the target stays as it was.
        /// </summary>
        private void OnImportAction(IClickable sender)
        {
            using (ModuleSelectionForm dlg = new ModuleSelectionForm(Controlled.Versions, this))
            {
                if (dlg.ShowDialog() == DialogResult.Cancel)
                    return;
                if (dlg.GetSelectedModule() == null)
                    return;

                ProjectModelWrapper version = (ProjectModelWrapper)dlg.GetSelectedModule();

                // The target wraps the selected version's own diff object, so edits from now on
                // act on that version's data.
                Controlled.GetActions().SetTarget(new BufferedFile((ByteBuffer)((ItemNode)version.GetInnerModel()).GetDiffRom()));
                ((ControlGroup)((CarReportController)((MapDocumentNode)Parent.Model).Storage.GetRightAttachment()).GetEditor()).Text = version.Name;
                ((ChartBridge)Parent.Document).RefreshView();
            }
        }

        /// <summary>
        /// Saves the current target as a new named version, and can export it straight away.
        /// </summary>
        private void OnValidateAction(IClickable sender)
        {
            // getting version name and desc
            string ver = StringTable.GetFormatName(35556) + (Controlled.Versions.Count + 1);
            string desc;
            bool export;
            if (InputDialog.ShowInputDialog(this, ver, out ver, out desc, out export) != DialogResult.OK)
                return;

            // Only a target whose data is a DiffRom can be saved. Because this check comes after
            // the dialog, a user can type a name and then nothing is stored.
            DiffRom current = Controlled.GetActions().GetTarget().GetData() as DiffRom;
            if (current == null)
                return;

            // A new DiffRom is built from the target's bytes rather than reusing the target
            // object, so the saved version is separate from the one still being edited.
            DiffRom newDiff = new DiffRom(Controlled.GetActions().GetSource().GetData() as DumpBuffer, (IEnumerable<byte>)Controlled.GetActions().GetTarget().GetData());
            ProjectModelWrapper mod = null;

            ((ProjectSession)Parent.History).ExecuteAction(delegate
            {
                ((EntityCollection)Controlled.Document).Attach(newDiff);
                mod = new ProjectModelWrapper(ver, newDiff, (EntityCollection)Controlled.Document);
                mod.Comment = desc;
                // Stamped with local time.
                mod.Created = DateTime.Now;
                ((EntityCollection)Controlled.Document).Attach((ContentNode)mod.GetInnerModel());
                Controlled.Versions.Add(mod);
            }, StringTable.GetFormatName(35578) + ver + StringTable.GetFormatName(35600), true, true);

            // Runs after the history action, so mod has already been assigned by the delegate.
            if (export)
                ExportVersion(mod);
        }

        /// <summary>
        /// Writes one version's bytes to a file that the user chooses; a cancelled dialog or an
        /// empty name writes nothing.
        /// </summary>
        private void ExportVersion(ProjectModelWrapper version)
        {
            string fileName = "";

            // Winforms execution
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                // The filter is a hidden string; its placeholder names one pattern, all files.
                dlg.Filter = StringTable.GetFormatName(35606) + "|*.*";
                ProjectView view = (ProjectView)Controlled.GetProjectView();
                // The suggested name is a format string filled with six values: brand, model,
                // chassis, engine, version name and ECU software number from the current project
                // view.
                dlg.FileName = string.Format(StringTable.GetFormatName(35646), view.CarBrand, view.CarModel, view.GetCarChassis(), view.GetEngineName(), version.Name, view.GetEcuSoftwareNumber());
                dlg.AddExtension = true;
                if (dlg.ShowDialog() == DialogResult.Cancel)
                    return;
                fileName = dlg.FileName;
            }

            if (string.IsNullOrEmpty(fileName))
                return;

            // The bytes come from a freshly created node of the version. File.WriteAllBytes
            // replaces any existing file of that name.
            File.WriteAllBytes(fileName, ((IEnumerable<byte>)((BufferedFile)version.CreateNode()).GetData()).ToArray());
        }

        /// <summary>
        /// Reads the document only when a source exists and no other work is marked busy, but
        /// listeners are told of a change in every case.
        /// </summary>
        internal async Task LoadDocumentAsync()
        {
            if (Controlled.GetActions().GetSource() != null && !IsBusy)
            {
                // Highlights are cleared before the read so that results from the previous
                // document do not stay on screen.
                ResetHighlights();
                await ReadDocumentAsync();
            }

            if (objectChanged != null)
                objectChanged(this, null);
        }

        /// <summary>
        /// The project is picked first, then map detection runs as a document task, and the
        /// description upload only starts once that task has been awaited.
        /// </summary>
        public async Task DetectMapsAsync()
        {
            ShowDocumentResult();
            await ((ProjectSession)Parent.History).ExecuteDocumentTaskAsync(new MapsDetectionTaskDto());
            await ((ProjectSession)Parent.History).UploadDescriptionAsync(StringTable.GetFormatName(35786), true);
        }

        /// <summary>
        /// Despite its name, this handler runs the same map detection task as DetectMapsAsync, but
        /// without the project-picking step.
        /// </summary>
        private async void OnClearAction(IClickable sender)
        {
            await TaskExtensions2.TaskExtensions2.RunActionAsync(sender, new Func<Task>(RunMapsDetectionAsync));
        }

        /// <summary>
        /// The same detection and upload sequence as DetectMapsAsync, with a different description
        /// text and no call to ShowDocumentResult.
        /// </summary>
        private async Task RunMapsDetectionAsync()
        {
            await ((ProjectSession)Parent.History).ExecuteDocumentTaskAsync(new MapsDetectionTaskDto());
            await ((ProjectSession)Parent.History).UploadDescriptionAsync(StringTable.GetFormatName(35816), true);
        }

        /// <summary>
        /// Building highlights from an empty node list leaves no map highlighted; the control
        /// states are then applied so the UI reflects that.
        /// </summary>
        private void ResetHighlights()
        {
            // clear highlighted maps
            ((ChartBridge)Parent.Document).BuildHighlightMaps(new List<TreeNode>());
            ((ChartBridge)Parent.Document).ApplyControlStates();
        }

        /// <summary>
        /// Lets the user choose project information for a document that has a source, and records
        /// the choice as a history action. Without a source, nothing happens.
        /// </summary>
        public void ShowDocumentResult()
        {
            if (Controlled.GetActions().GetSource() == null)
                return;

            ((ProjectSession)Parent.History).ExecuteAction(delegate
            {
                ProjectInfo info;
                bool loaded;
                bool readOnly;
                // A cancelled pick returns from the delegate only, leaving the project view,
                // loaded flag and read-only flag unchanged.
                if (MainForm.PickProject(this, out info, out loaded, out readOnly) != DialogResult.OK)
                    return;

                Controlled.SetProjectView(new ProjectView(info));
                Controlled.SetIsLoaded(loaded);
                Controlled.SetIsReadOnly(readOnly);
                // The ECU session is re-attached to the project view that was just created, so it
                // does not keep the replaced one.
                GetEcuSession().AttachTo((ProjectView)Controlled.GetProjectView());
            }, StringTable.GetFormatName(35728), false, false);
        }

        public async Task ReadDocumentAsync()
        {
            // Runs ECU detection as a session document task; LoadDocumentAsync awaits this call.
            await ((ProjectSession)Parent.History).ExecuteDocumentTaskAsync(new EcuDetectionTaskDto());
        }

        /// <summary>
        /// Handlers cast History to ProjectSession and Document to ChartBridge, so this must be
        /// set, with those types, before any action fires.
        /// </summary>
        public DocumentPresenter Parent { get; set; }

        public bool Enabled { get; set; }

        /// <summary>
        /// Each call points this controller and its three children at the given document. The
        /// children and their event subscriptions are created only when still null, so repeated
        /// calls never subscribe twice.
        /// </summary>
        public void AttachTo(DocumentModel2 a)
        {
            controlled = a;

            // storage
            if (Storage == null)
            {
                AttachableBehavior behavior = new AttachableBehavior();
                behavior.Parent = this;
                Storage = behavior;
                Storage.ObjectChanged += OnStorageChanged;
            }
            Storage.AttachTo(Controlled.GetActions());
            // The storage's two slots are handed on once, over the link it now holds (each is given
            // its parent there), so a dump opened or saved in either reaches the project.
            if (Storage.GetLeftAttachment().Parent == null)
            {
                Storage.SetLeftAttachment(Storage.GetLeftAttachment());
                Storage.SetRightAttachment(Storage.GetRightAttachment());
            }

            // ecu session
            if (GetEcuSession() == null)
            {
                SetEcuSession(new EcuSession());
                GetEcuSession().ObjectChanged += OnEcuSessionChanged;
            }
            // The session is re-attached on every call so that it follows the project view of the
            // document passed in.
            GetEcuSession().AttachTo((ProjectView)Controlled.GetProjectView());

            // maps
            if (Maps == null)
            {
                PageEditor editor = new PageEditor();
                editor.Parent = this;
                Maps = editor;
                Maps.ObjectChanged += OnMapsChanged;
            }
            Maps.AttachTo(Controlled.Maps);

            // Without a tree view the method ends here, and the map tree is attached but not bound
            // to any view.
            if (Maps.GetTreeView() == null)
                return;
            ((EditableTreeView)Maps.GetTreeView()).BindModel(Controlled.Maps);
        }

        public DocumentModel2 Controlled
        {
            get { return (DocumentModel2)controlled; }
        }

        /// <summary>
        /// Asks the session to merge another entity's diff into the current target's diff. The
        /// target data must be a DiffRom, because the direct cast throws otherwise.
        /// </summary>
        public async Task MergeDiffAsync(ItemNode entity)
        {
            ProjectSession session = (ProjectSession)Parent.History;

            DiffMergeTaskDto task = new DiffMergeTaskDto();
            // False keeps this document's diff from taking priority over the other diff.
            task.IsMyDiffPrioritized = false;
            task.MyDiff = ((DiffRom)Controlled.GetActions().GetTarget().GetData()).EntityGuid;
            task.OtherDiff = ((DiffRom)entity.GetDiffRom()).EntityGuid;

            await session.ExecuteDocumentTaskAsync(task);
        }

        private Task UploadDescriptionAsync()
        {
            // Uploads an empty description, with the same true flag that the map detection paths
            // pass.
            return ((ProjectSession)Parent.History).UploadDescriptionAsync("", true);
        }

        /// <summary>
        /// Copies the storage's new link into the document before notifying listeners, so they read
        /// the updated actions.
        /// </summary>
        private void OnStorageChanged(object sender, EventArgs e)
        {
            Controlled.SetActions((ObjectLink)Storage.Controlled);
            if (objectChanged != null)
                objectChanged(this, null);
        }

        private void OnEcuSessionChanged(object sender, EventArgs e)
        {
            // Writes the session's project view back into the document, so the document's view
            // follows the session.
            Controlled.SetProjectView((ProjectView)GetEcuSession().Controlled);
            if (objectChanged != null)
                objectChanged(this, null);
        }

        private void OnMapsChanged(object sender, EventArgs e)
        {
            // Stores the editor's tree back into the document's Maps property, keeping the two in
            // step after an edit.
            Controlled.Maps = (TreeSynchronizer)Maps.Controlled;
            if (objectChanged != null)
                objectChanged(this, null);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SollaBex.Core;
using SollaBex.HttpApi.Infrastructure;
using System.Threading.Tasks;
using SollaBex.HttpApi.Projects;
using SollaBex.HttpApi.Paid;
using System.Security.Cryptography;
using App.Graphing.Projects;
using App.Graphing.ProjectModels;
using App.History;
using CatalogStore;
using Caching;
using Jobs;
using Contexts2;
using Discovery;
using DocumentTracking;
using Documents;
using Docking.Native;
using FileBuffers;
using GitBlobs;
using GitMirror;
using GitRefs;
using Localization3;
using Payloads;
using ProjectInfos;
using Reporting;
using RevisionSnapshots;

namespace ProjectWorkspace
{
    public class ProjectSession
    {
        object _workingCopy;
        readonly object _collectionFactory;
        object _session;
        readonly object _projectService;
        readonly object _repository;
        readonly object _project;
        ICommandItem _currentCommand;
        ProjectPresenter _presenter;

        /// <summary>
        /// Command that was run last
        /// </summary>
        public ICommandItem GetCommand()
        {
            return _currentCommand;
        }

        private void SetCommand(ICommandItem command)
        {
            _currentCommand = command;
        }

        /// <summary>
        /// History of the working copy
        /// </summary>
        public ChangeHistory History { get; private set; }

        /// <summary>
        /// Presenter of the current project state
        /// </summary>
        public ProjectPresenter GetPresenter()
        {
            return _presenter;
        }

        private void SetPresenter(ProjectPresenter presenter)
        {
            _presenter = presenter;
        }

        /// <summary>
        /// Project changed
        /// </summary>
        public event EventHandler<ValueEventArgs> Changed = delegate { };

        /// <summary>
        /// Creates a project session
        /// </summary>
        public ProjectSession(ProjectService projectService, PageCache cache, GitRepository repository, ProjectDto project)
        {
            _projectService = projectService;
            _repository = repository;
            _project = project;
            _collectionFactory = new EntityCollectionFactory();
            _workingCopy = cache;
            History = new ChangeHistory();
            // Seeds history with the initial state so rollback in ExecuteAction always has a
            // current revision.
            History.Record(StringTable.GetFormatName(5516), new RevisionMap(cache.AsDictionary()));
        }


        /// <summary>
        /// Changed
        /// </summary>
        protected virtual void OnChanged(ValueEventArgs a)
        {
            var handler = Changed;
            if (handler != null) handler(this, a);
        }

        /// <summary>
        /// Builds the presenter from the working copy
        /// </summary>
        /// <returns></returns>
        public ProjectPresenter BuildProjectState()
        {
            // Rebuilds the session from the current working copy; must be called after
            // _workingCopy is replaced or the presenter would show stale data.
            _session = ((PageCache)_workingCopy).GetSession();
            var collection = (EntityCollection)((EntityCollectionFactory)_collectionFactory).CreateCollection((ItemCatalog)((DocumentHost)_session).Document);
            SetPresenter(new ProjectPresenter(collection));
            return GetPresenter();
        }

        /// <summary>
        /// Loads the project state from a revision
        /// </summary>
        /// <returns></returns>
        public ProjectPresenter LoadProjectState(RevisionMap revision)
        {
            // Replaces the working copy but does not record history, so the restored revision
            // stays current.
            _workingCopy = new WorkingCopyFactory().Create(revision.GetMap);
            var presenter = BuildProjectState();
            OnChanged(new ValueEventArgs(presenter));
            return presenter;
        }

        /// <summary>
        /// Records the working copy in the history
        /// </summary>
        /// <param name="op"></param>
        public void ReloadDocument(string op)
        {
            try
            {
                ((DocumentHost)_session).Complete();
                // Snapshot is taken after Complete so pending session edits are included in the
                // recorded revision.
                var revision = new RevisionMap(((PageCache)_workingCopy).AsDictionary());
                History.Record(op, revision);
            }
            catch (InvalidOperationException io)
            {
                TaskExtensions2.TaskExtensions2.WriteErrorLog(io);
                MessageBox.Show("This project has become corrupt, You must Revert head to HEAD",
                                "Unable to Add command to History", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ErrorReporter.Report();
            }
        }

        /// <summary>
        /// Do Op 
        /// </summary>
        /// <param name="a"></param>
        public void ExecuteAction(Action a, string op = "", bool save = false, bool upload = false)
        {
            try
            {
                a();
            }
            catch (Exception)
            {
                // Rolls the working copy back to the last recorded revision before rethrowing, so
                // a failed action leaves no partial edits; history is not advanced and
                // ReloadDocument is never reached.
                LoadProjectState((RevisionMap)History.Current);
                throw;
            }

            ReloadDocument(op);

            if (!save)
                return;

            // Fire-and-forget: the empty continuation observes the task so callers are not
            // blocked, and the action is not undone if saving or uploading fails.
            TaskExtensions2.TaskExtensions2.AwaitWithErrorDialog(UploadDescriptionAsync(op, upload), null).ContinueWith(t => { });
        }

        /// <summary>
        /// Invoke an operation
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="saveProject"></param>
        /// <returns></returns>
        public async Task RunCommandAsync(ICommandItem cmd, bool saveProject = false)
        {
            SetCommand(cmd);
            // Save is forced off here so the commit below can be awaited, letting RunCommandAsync
            // surface save errors to its caller.
            ExecuteAction(cmd.Execute, cmd.Description, false, false);

            if (!saveProject)
                return;

            await UploadDescriptionAsync(cmd.Description, false);
        }

        /// <summary>
        /// Commits and pushes to a remote
        /// </summary>
        /// <returns></returns>
        public async Task UploadRemoteAsync(string remote)
        {
            // Commits without uploading, then pushes every branch to the path named by the remote.
            await UploadDescriptionAsync(StringTable.GetFormatName(5988), false);
            await ((GitRepository)_repository).PushAllAsync(((ProjectService)_projectService).GetNamedPath(remote));
        }

        /// <summary>
        /// Hash of the project's content
        /// </summary>
        /// <returns></returns>
        public string ComputeProjectHash()
        {
            // Hashes only the raw data of the document's action source, not the whole working
            // copy.
            var data = ((BufferedFile)((ObjectLink)((DocumentModel2)GetPresenter().Project).GetActions()).GetSource()).GetData().ToArray();
            var sha256 = SHA256.Create();
            var shaHash = sha256.ComputeHash(data);
            var md5 = MD5.Create();
            var md5Hash = md5.ComputeHash(data);
            // Result is the SHA-256 hex followed by the MD5 hex, lower-cased, with a separator
            // string stripped; BitConverter joins bytes as pairs like "AB-CD", so for 32 plus 16
            // bytes the stripped form is 96 hex characters.
            return string.Concat(BitConverter.ToString(shaHash), BitConverter.ToString(md5Hash)).ToLower().Replace(StringTable.GetFormatName(5720), "");
        }

        /// <summary>
        /// Solutions known for this project's content
        /// </summary>
        /// <returns></returns>
        public async Task<IEnumerable<SolutionDto>> GetSolutionsAsync()
        {
            var projectHash = ComputeProjectHash();
            // Solutions are matched purely by the content hash, so two projects with identical
            // data get the same results.
            return await ((ProjectService)_projectService).Connection.Client.SendAsync<List<SolutionDto>>(new GetSolutionsByHashRequestDto(projectHash));
        }

        /// <summary>
        /// Save project
        /// </summary>
        /// <returns></returns>
        public async Task UploadDescriptionAsync(string description = "", bool upload = false)
        {
            if (string.IsNullOrEmpty(description))
                description = DateTime.Now.ToString();
            // The project's branch is a setting (ProjectBranch).
            ((GitRef)((GitRepository)_repository).GetBranches()[System.Configuration.ConfigurationManager.AppSettings["ProjectBranch"]]).Commit(description, ((PageCache)_workingCopy).AsDictionary());
            ((ProjectDto)_project).SerializedProjectInfo = ProjectInfo2.Serialize(((DocumentModel2)GetPresenter().Project).GetProjectView().GetProject()).ToString();

            if (!upload)
                return;

            await ((ProjectService)_projectService).UploadProjectAsync((GitRepository)_repository, (ProjectDto)_project);
        }

        /// <summary>
        /// Runs a document task on the server and loads its result
        /// </summary>
        public async Task ExecuteDocumentTaskAsync(DocumentTaskDtoBase op)
        {
            ((DocumentHost)_session).Lock();
            try
            {
                // Commits and uploads the local state first so the server task runs against the
                // same content the user sees.
                await UploadDescriptionAsync(StringTable.GetFormatName(5726), true);
                await ((ProjectService)_projectService).RunDocumentTaskAsync(((ProjectDto)_project).Id, op);
                await ((ProjectService)_projectService).UploadProjectCopyAsync((GitRepository)_repository, (ProjectDto)_project);

                // The newest commit on the project's branch after the server round-trip; First
                // throws if that branch has no commits. The branches are settings: the
                // project's branch, and the branch the server hands its result back on.
                var lastRev = ((GitRef)((GitRepository)_repository).GetBranches()[System.Configuration.ConfigurationManager.AppSettings["ProjectBranch"]]).CommitHistory().First();

                // Guards the reset below: if the latest commit is not in the result branch's
                // history, the task aborts before the working copy is replaced.
                if (!((GitRef)((GitRepository)_repository).GetBranches()[System.Configuration.ConfigurationManager.AppSettings["TaskResultBranch"]]).CommitHistory().Any(r => r.Equals(lastRev)))
                    throw new Exception(StringTable.GetFormatName(5792));

                ((GitRef)((GitRepository)_repository).GetBranches()[System.Configuration.ConfigurationManager.AppSettings["ProjectBranch"]]).ResetTo((GitRef)((GitRepository)_repository).GetBranches()[System.Configuration.ConfigurationManager.AppSettings["TaskResultBranch"]]);
                // Only replaces the working copy after the reset succeeds; on any earlier failure
                // the old working copy stays in place.
                _workingCopy = new WorkingCopyFactory().Create(((GitRef)((GitRepository)_repository).GetBranches()[System.Configuration.ConfigurationManager.AppSettings["ProjectBranch"]]).CommitHistory().First().ReadFiles());
            }
            finally
            {
                // Runs even when the task fails, so the presenter and listeners always see the
                // current working copy after the session was locked.
                var presenter = BuildProjectState();
                OnChanged(new ValueEventArgs(presenter));
            }
        }
    }
}

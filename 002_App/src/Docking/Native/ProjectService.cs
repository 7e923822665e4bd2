/*
 * Manages projects kept both on a back end reached through ProjectGateway and in local git
 * repositories, one per project id under a data directory. Loading a dump or copying a remote
 * project builds a PageCache working copy and a GitRepository, syncs the repository with the
 * project's remote address, and stores the result as the current ProjectSession in Progress, from
 * which the returned presenter is built. Most operations wrap their work in the gateway's progress
 * window and hide it in a finally block, so the window closes even when a step throws. Remote
 * addresses are filled from App.config formats with the client id, the gateway's session token and
 * a project id or name.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using App.Graphing.Projects;
using Caching;
using CatalogStore;
using GitCommits;
using GitMirror;
using GitRefs;
using LoginFlow;
using PackageSubscriptions;
using SollaBex.Core;
using SollaBex.Core.Metadata;
using SollaBex.HttpApi.Infrastructure;
using SollaBex.HttpApi.Projects;
using ProjectWorkspace;
using ProjectApi;
using Localization3;

namespace Docking.Native
{
    public class ProjectService
    {
        /// <summary>
        /// Root folder that holds one repository folder per project id. The constructor creates it
        /// if it is missing.
        /// </summary>
        readonly string dataDirectory;
        readonly string clientId;
        /// <summary>
        /// Builds PageCache working copies, either empty when given null or from a commit's files.
        /// </summary>
        readonly WorkingCopyFactory workingCopyFactory;

        public ProjectGateway Connection { get; private set; }

        public PackageService Packages { get; private set; }

        public ProjectSession Progress { get; private set; }

        /// <summary>
        /// Empty arguments fall back to defaults, and the package service shares the gateway's
        /// client.
        /// </summary>
        public ProjectService(ProjectGateway connection, string dataDirectory = "", string clientId = "")
        {
            workingCopyFactory = new WorkingCopyFactory();
            Connection = connection;
            Packages = new PackageService(Connection.Client);

            if (StartupController.skipUpdateCheck)
            {
                this.clientId = string.IsNullOrEmpty(clientId) ? StringTable.GetFormatName(4364) : clientId;
            }
            // This assignment sets the stored id in every case: an empty argument gets the
            // built-in id, and any other value is kept.
            this.clientId = string.IsNullOrEmpty(clientId) ? "C59E3C7B-D51C-495D-A1AA-62E9C1AFE26E" : clientId;

            // The default is a fixed subfolder of the user's local application data folder.
            this.dataDirectory = string.IsNullOrEmpty(dataDirectory) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Lannolia", "QTuner") : dataDirectory;

            if (!Directory.Exists(this.dataDirectory))
            {
                Directory.CreateDirectory(this.dataDirectory);
            }
        }

        //Project
        public async Task<ProjectPresenter> LoadDumpAsync(string filename)
        {
            // The file is checked before the progress window opens, so a missing file throws
            // without the window ever showing.
            if (!File.Exists(filename))
            {
                throw new FileLoadException(StringTable.GetFormatName(4896));
            }

            Connection.ShowProjectWindow("データベースを検査中", 0);
            try
            {
                // Starts from an empty working copy. The lambda fills its catalog with the dump,
                // its diff data, an empty ProjectInfo and a root map node.
                PageCache workspace = workingCopyFactory.Create(null);
                workspace.Execute(catalog =>
                {
                    var dump = new DumpData(new DumpBinFileSerializer(filename));
                    Guid dumpId = catalog.CreateEntry(dump);
                    catalog.CreateEntry(new ProjectInfo());

                    // The root node is neither a group nor a map, and its guid is the id the
                    // catalog returns when it is stored.
                    var meta = new MapTreeNode();
                    meta.IsRoot = true;
                    meta.IsGroup = false;
                    meta.IsMap = false;
                    meta.Name = "Root";

                    catalog.CreateEntry(new DumpDiffData(dump, dumpId));
                    meta.NodeGuid = catalog.CreateEntry(meta);
                });

                Connection.UpdateViewModel(20, "データベースの初期化");

                // The back end creates the project here. Its id names the local repository folder
                // and goes into the remote address.
                ProjectDto project = await Connection.CreateProjectAsync();

                var dataDir = Path.Combine(dataDirectory, project.Id.ToString());
                Connection.UpdateViewModel(50, StringTable.GetFormatName(5096));

                // The new repository is seeded with the working copy's contents in dictionary
                // form.
                GitRepository rep = GitRepository.Create(dataDir, workspace.AsDictionary());

                //ask for update
                Connection.UpdateViewModel(80, "更新情報");

                await rep.PushAllAsync(GetProjectUrl(project.Id));
                // The back end makes the project's branch from the pushed master; the fetch brings it
                // here, where the session commits to it.
                await rep.FetchAsync(GetProjectUrl(project.Id), null);

                // Progress is set only after the push and fetch succeed, so if any step throws,
                // the previous session stays in place.
                Progress = new ProjectSession(this, workspace, rep, project);
            }
            finally
            {
                Connection.HideProjectWindow();
            }

            // Runs after the finally block has already hidden the window.
            return (ProjectPresenter)Progress.BuildProjectState();
        }

        public ProjectPresenter CopyProject(ProjectDto a)
        {
            Connection.ShowProjectWindow(StringTable.GetFormatName(4530), 10);
            try
            {
                // An existing folder for this id is reused as a repository. Otherwise a fresh one
                // is created from an empty working copy before fetching.
                var dataDir = Path.Combine(dataDirectory, a.Id.ToString());

                GitRepository rep;
                if (Directory.Exists(dataDir))
                {
                    rep = new GitRepository(dataDir);
                }
                else
                {
                    rep = GitRepository.Create(dataDir, workingCopyFactory.Create(null).AsDictionary());
                }

                Connection.UpdateViewModel(32, "ビューを読み込み中");

                // Blocks the calling thread until the fetch completes.
                rep.FetchAsync(GetProjectUrl(a.Id), null).Wait();

                // The working copy is built from the first commit in the history of the
                // Projects.fossil branch.
                GitCommit project = ((GitRef)rep.GetBranches()["Projects.fossil"]).CommitHistory().FirstOrDefault();

                Connection.UpdateViewModel(80, StringTable.GetFormatName(4650));

                PageCache workspace = workingCopyFactory.Create(project.ReadFiles());
                Progress = new ProjectSession(this, workspace, rep, a);
            }
            finally
            {
                Connection.HideProjectWindow();
            }

            return (ProjectPresenter)Progress.BuildProjectState();
        }

        /// <summary>
        /// The action receives the gateway's UpdateViewModel as its callback, taking a percentage
        /// and a message. For example, updater(80, text) moves the window to 80.
        /// </summary>
        public async Task RunWithProgressAsync(string title, Func<Action<int, string>, Task> action)
        {
            Connection.ShowProjectWindow(title, 0);
            try
            {
                await action(Connection.UpdateViewModel);
            }
            finally
            {
                Connection.HideProjectWindow();
            }
        }

        /// <summary>
        /// Sends a delete request for the id without showing a progress window.
        /// </summary>
        public async Task DeleteProjectAsync(int id)
        {
            await Connection.Client.SendAsync<object>(new DeleteProjectDto(id));
        }

        public Task UploadProjectAsync(GitRepository a, ProjectDto b)
        {
            // The push runs first, and the project record on the back end is updated only after it
            // completes.
            return RunWithProgressAsync("Fetch project Info", async (updater) =>
            {
                await a.PushAllAsync(GetProjectUrl(b.Id));
                updater(80, StringTable.GetFormatName(5186));
                await Connection.UpdateProjectAsync(b);
            });
        }

        string GetProjectUrl(int id)
        {
            // The format (hidden string 4748) comes from the program's App.config, read from the file
            // for each address, as ProjectGateway reads the back end's.
            return string.Format(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["ProjectRemoteAddress"].Value, clientId, Connection.SessionToken, id);
        }

        public string GetNamedPath(string name)
        {
            // The format (hidden string 4794) comes from the program's App.config, read from the file
            // for each address, as ProjectGateway reads the back end's.
            return string.Format(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["NamedRemoteAddress"].Value, clientId, Connection.SessionToken, name);
        }

        public Task UploadProjectCopyAsync(GitRepository a, ProjectDto b)
        {
            return RunWithProgressAsync("ビューを保存中", (updater) =>
            {
                // Only fetches from the project's remote address, inside a progress window.
                return a.FetchAsync(GetProjectUrl(b.Id), null);

            });
        }

        public async Task RunDocumentTaskAsync(int projectId, DocumentTaskDtoBase task)
        {
            // The task is started through the gateway, which is handed the window's update
            // callback.
            await RunWithProgressAsync(StringTable.GetFormatName(5248), update => Connection.StartTaskAsync(projectId, task, update));
        }

        //Services
        public async Task<IEnumerable<ProjectDto>> GetProjectsAsync(bool form = true)
        {
            // When form is false, the list is fetched without showing the progress window.
            if (form)
            {
                Connection.ShowProjectWindow(StringTable.GetFormatName(5306), 0);
            }

            GetProjectsResponse response;
            try
            {
                response = await Connection.GetProjectsAsync();
            }
            finally
            {
                if (form)
                {
                    Connection.HideProjectWindow();
                }
            }

            return response;
        }
    }
}

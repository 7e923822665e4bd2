/*
 * Asynchronous handlers for the host form, which open a project, save, export and load a catalog.
 * ShowProject copies the project, subscribes to its progress and waits for the workflow unless a
 * restore is under way. It then hands the progress history to the dock panel and list browser and
 * refills the list. The save and export handlers pass their tasks through an error-dialog wrapper.
 */
using System;
using System.Threading.Tasks;
using Docking.Contracts;
using Docking.Handles;
using Docking.Native;
using SollaBex.HttpApi.Projects;

namespace App.DynamicBinding
{
    public partial class AsyncSnapshotHost : HotkeyForm
    {
        private async void ShowProject(ProjectService env, ProjectDto id)
        {
            pendingTask = env.CopyProject(id);
            // Subscribing before the await lets progress changes made during the wait trigger
            // RebindItem.
            env.Progress.Changed += RebindItem;
            if (!isRestoring)
            {
                await GetWorkflowTask();
            }
            // The history is set before AttachTo, so the panel has it when it binds to the copied
            // project.
            dockPanel.History = env.Progress;
            ((ListBrowser.ListBrowserForm)dockState).SetHistory(env.Progress.History);
            dockPanel.AttachTo(pendingTask);
            ((ListBrowser.ListBrowserForm)dockState).PopulateList();
        }

        private async void OnSaveClicked(object sender, EventArgs e)
        {
            await TaskExtensions2.TaskExtensions2.AwaitWithErrorDialog(SaveAsync(sender), null);
        }

        private async void OnExportClicked(object sender, EventArgs e)
        {
            await TaskExtensions2.TaskExtensions2.AwaitWithErrorDialog(ExportAsync(sender), null);
        }

        private async Task LoadCatalogAsync()
        {
            // The wrapper is created only on the first call and reused afterwards.
            if (pendingLayout == null)
            {
                pendingLayout = CreateHandleWrapper();
            }
            await TaskExtensions2.TaskExtensions2.AwaitResultWithErrorDialog<bool>(((SolutionCatalog)pendingLayout).LoadAsync(), null);
            // RequestData starts only after the awaited LoadAsync has finished.
            await TaskExtensions2.TaskExtensions2.AwaitWithErrorDialog(((SolutionCatalog)pendingLayout).RequestData(), null);
        }
    }
}

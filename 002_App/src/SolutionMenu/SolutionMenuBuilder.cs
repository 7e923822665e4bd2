/*
 * Builds menus for admin users that create a server-side solution from the open project, apply a
 * stored solution, or add a fixed set of map nodes. BuildMenu checks the connection's admin flag,
 * builds two top-level items with their drop-downs and hands both to the menu host. Click handlers
 * reach the current project through the presenter on projectService.Progress and talk to the
 * server through projectService.Connection.Client. Creating a solution sends the request first and
 * uploads only when the server returns a result, using its Id.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Docking.Native;
using Documents;
using ProjectInfos;
using Items;
using Localization3;
using Menus.Contracts;
using ParentRefs;
using SollaBex.HttpApi.Paid;
using SollaBex.HttpApi.Tasks.DocumentTasks;
using SolutionManagement;
using SolutionPicker2;

namespace SolutionMenu
{
    public class SolutionMenuBuilder : Core.Lifecycle.SolutionMenuBase
	{
		private readonly MenuHost menuHost;
		private readonly ProjectService projectService;

		public SolutionMenuBuilder(MenuHost menuHost, ProjectService projectService)
		{
			this.menuHost = menuHost;
			this.projectService = projectService;
		}

		/// <summary>The main window initializes each solution menu (AsyncSnapshotHost.RestoreLayout).</summary>
		public void Initialize() => BuildMenu();

		/// <summary>
		/// Returns before creating any item when the connection is not admin, so non-admin users
		/// get neither top-level menu.
		/// </summary>
		public void BuildMenu()
		{
			if (!projectService.Connection.IsAdmin)
			{
				return;
			}
			ToolStripMenuItem solutionsItem = new ToolStripMenuItem(StringTable.GetFormatName(185028));
			solutionsItem.ForeColor = Color.Chartreuse;
			solutionsItem.Click += OnSolutionsClick;
			AddSolutionsMenu(solutionsItem);
			ToolStripMenuItem mapsItem = new ToolStripMenuItem(StringTable.GetFormatName(185050));
			AddMapsMenu(mapsItem);
			menuHost.AttachMenu(solutionsItem);
			menuHost.AttachMenu(mapsItem);
		}

		private void AddMapsMenu(ToolStripMenuItem parent)
		{
			ToolStripMenuItem addNodesItem = new ToolStripMenuItem(StringTable.GetFormatName(185070));
			addNodesItem.ForeColor = Color.Yellow;
			addNodesItem.Click += OnAddMapNodesClick;
			parent.DropDownItems.Add(addNodesItem);
		}

		private void OnAddMapNodesClick(object sender, EventArgs e)
		{
			// The tree and document are read before the action runs, so all five nodes are built
			// against the project that was current at click time.
			TreeSynchronizer mapTree = projectService.Progress.GetPresenter().Project.Maps;
			EntityCollection doc = (EntityCollection)projectService.Progress.GetPresenter().Project.Document;
			// The five additions are passed as one delegate under one localized label, so they run
			// as a single action.
			projectService.Progress.ExecuteAction(() =>
			{
				mapTree.AddNode(new NodeCollection(StringTable.GetFormatName(185284), doc));
				mapTree.AddNode(new NodeCollection(StringTable.GetFormatName(185332), doc));
				mapTree.AddNode(new NodeCollection(StringTable.GetFormatName(185378), doc));
				mapTree.AddNode(new NodeCollection(StringTable.GetFormatName(185400), doc));
				mapTree.AddNode(new NodeCollection(StringTable.GetFormatName(185438), doc));
			}, StringTable.GetFormatName(185116), true, false);
			// Runs after ExecuteAction returns, once all five nodes have been added.
			menuHost.Commit();
		}

		private void AddSolutionsMenu(ToolStripMenuItem parent)
		{
			ToolStripMenuItem createItem = new ToolStripMenuItem(StringTable.GetFormatName(185168));
			createItem.ForeColor = Color.LawnGreen;
			createItem.Click += OnCreateSolutionClick;
			parent.DropDownItems.Add(createItem);
			ToolStripMenuItem applyItem = new ToolStripMenuItem(StringTable.GetFormatName(185226));
			applyItem.ForeColor = Color.White;
			applyItem.Click += OnApplySolutionClick;
			parent.DropDownItems.Add(applyItem);
		}

		private async void OnApplySolutionClick(object sender, EventArgs e)
		{
			// The solution list is fetched before the dialog is created, so the dialog opens only
			// after the server replies.
			List<SolutionDto> solutions = await projectService.Connection.Client.SendAsync<List<SolutionDto>>(new GetSolutionsRequestDto());
			using (SolutionForm solutionForm = new SolutionForm())
			{
				solutionForm.LoadSolutions(solutions);
				if (solutionForm.ShowDialog() != DialogResult.OK)
				{
					return;
				}
				// An Id of 0 counts as no selection even when the dialog returned OK, so nothing
				// is applied.
				if (solutionForm.SelectedId == 0)
				{
					return;
				}
				// Awaited inside the using block, so the form is disposed only after the apply
				// task finishes.
				await projectService.Progress.ExecuteDocumentTaskAsync(new ApplySolutionTaskDto
				{
					SolutionId = solutionForm.SelectedId
				});
			}
		}

		private async void OnCreateSolutionClick(object sender, EventArgs e)
		{
			SolutionDto solution;
			SolutionDto result;
			List<SolutionDto> unused = null;
			List<ServiceDto> services = await projectService.Connection.Client.SendAsync<List<ServiceDto>>(new GetAllServicesDto());
			// A null return means the dialog was cancelled, and no request is sent.
			solution = SolutionDialog.ShowSolutionDialog(null, services);
			if (solution == null)
			{
				return;
			}
			result = null;
			// Progress is reported at 10, 40, 70 and 100 as the steps below complete.
			await projectService.RunWithProgressAsync(StringTable.GetFormatName(185784), async updater =>
			{
				updater(10, StringTable.GetFormatName(185466));
				byte[] archiveBytes = projectService.Progress.GetPresenter().Project.GetActions().GetSource().GetData().ToArray();
				// The hash and serialized project info are written onto the object the dialog
				// returned, so the request carries them.
				solution.Hash = projectService.Progress.ComputeProjectHash();
				solution.SerializedProjectInfo = ProjectInfo2.Serialize(projectService.Progress.GetPresenter().Project.GetProjectView().GetProject());
				updater(40, StringTable.GetFormatName(185510));
				CreateSolutionRequestDto request = new CreateSolutionRequestDto();
				request.Solution = solution;
				result = await TaskExtensions2.TaskExtensions2.AwaitResultWithErrorDialog<SolutionDto>(projectService.Connection.Client.SendAsync<SolutionDto>(request), null);
				updater(70, StringTable.GetFormatName(185574));
				// A null result skips the upload and the confirmation message.
				if (result != null)
				{
					// The upload label is a localized prefix with the new Id appended, so an Id of
					// 42 ends the label with "42".
					bool uploaded = await TaskExtensions2.TaskExtensions2.AwaitWithErrorDialog(projectService.Progress.UploadRemoteAsync(StringTable.GetFormatName(185644) + result.Id), null);
					if (uploaded)
					{
						MessageBox.Show(StringTable.GetFormatName(185668) + result.Id, StringTable.GetFormatName(185742), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				}
				// Reported whether or not the create and upload steps succeeded.
				updater(100, StringTable.GetFormatName(185768));
			});
		}

		/// <summary>
		/// Shows a localized message; the create and apply entries in this item's drop-down have
		/// their own handlers.
		/// </summary>
		private void OnSolutionsClick(object sender, EventArgs e)
		{
			MessageBox.Show(StringTable.GetFormatName(185266));
		}
	}
}

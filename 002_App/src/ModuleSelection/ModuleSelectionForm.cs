using ModuleSelection;
using ProjectModels2;
using SollaBex.Mod.Installer;
using SlimDX;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace ModuleSelection
{
	public partial class ModuleSelectionForm : Form
	{
		readonly MapDocumentNode connection;
		IContainer components;
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ModuleSelectionForm(IEnumerable<ProjectModelWrapper> mods, MapDocumentNode a)
		{
			InitializeComponent();
			// Assigned after InitializeComponent, so Dispose sees null and disposes no container.
			components = null;
			this.LoadModules(mods);
			connection = a;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void LoadModules(IEnumerable<ProjectModelWrapper> mods)
		{
			// A virtual list's items can't be cleared under Mono (.NET does nothing while the list is
			// empty, as it is here); SetObjects replaces the rows either way.
			if (!this.listView2.VirtualMode)
				this.listView2.Items.Clear();
			this.listView2.SetObjects(mods);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ProjectModelWrapper GetSelectedModule() => selectedModule;
		[MethodImpl(MethodImplOptions.NoInlining)]
		void SetSelectedModule(ProjectModelWrapper a) => selectedModule = a;
		ProjectModelWrapper selectedModule;
		[MethodImpl(MethodImplOptions.NoInlining)]
		void ModuleSelectionForm_Load(object a, EventArgs b)
		{
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void listView2_SelectionChanged(object a, EventArgs b)
		{
			// Non-ProjectModelWrapper selections, or none, leave the selection null.
			SetSelectedModule(listView2.SelectedObject as ProjectModelWrapper);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void button1_Click(object a, EventArgs b)
		{
			connection.ImportDumpFile();
			// Both actions report Cancel, so a caller checking for OK only sees it from the accept
			// button.
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		async Task RunWithButtonsDisabled(Func<Task> op)
		{
			(from x in this.Controls.OfType<Button>() select x).ToList().ForEach(delegate(Button button)
			{
				button.Enabled = false;
			});
			try
			{
				await op();
			}
			finally
			{
				(from x in this.Controls.OfType<Button>() select x).ToList().ForEach(delegate(Button button)
				{
					button.Enabled = true;
				});
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		Task MergeSelectedModuleAsync()
		{
			return this.connection.MergeDiffAsync((ItemNode)this.GetSelectedModule().GetInnerModel());
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		async void button2_Click(object sender, EventArgs e)
		{
			// With nothing selected the merge is skipped and the dialog just closes.
			if (this.GetSelectedModule() != null)
			{
				// Every button, Cancel included, stays disabled until the merge task completes, so
				// the dialog cannot be closed mid-merge through them. If the merge throws, the
				// error is shown and the dialog still closes.
				try
				{
					await this.RunWithButtonsDisabled(this.MergeSelectedModuleAsync);
				}
				catch (Exception ex)
				{
					MessageBox.Show(this, ex.Message);
				}
			}
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
	}
}

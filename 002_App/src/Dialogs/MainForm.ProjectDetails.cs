using System;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;
using SollaBex.Core;
using SollaBex.Mod.Installer;

namespace Dialogs
{
    /// <summary>
    /// The project-information dialog of the map document node (MapDocumentNode.ShowDocumentResult):
    /// the project's details in a property grid, two flags (loaded, read-only), a button that reads
    /// the details back from the server's ECU detection (button1_Click), and OK/Cancel. PickProject
    /// hands back the edited copy and the flags when the dialog ends with OK.
    /// </summary>
    public partial class MainForm
    {
        private readonly MapDocumentNode pendingPath;
        private readonly Button pendingRefresh;
        private readonly PropertyGrid projectGrid;
        private readonly CheckBox loadedBox;
        private readonly CheckBox readOnlyBox;
        private ProjectInfo selectedProject;

        public MainForm(MapDocumentNode node)
        {
            pendingPath = node;

            projectGrid = new PropertyGrid();
            projectGrid.Dock = DockStyle.Fill;
            projectGrid.ToolbarVisible = false;

            loadedBox = new CheckBox();
            loadedBox.AutoSize = true;
            loadedBox.Text = "Loaded";
            loadedBox.Checked = node.Controlled.GetIsLoaded();
            readOnlyBox = new CheckBox();
            readOnlyBox.AutoSize = true;
            readOnlyBox.Text = "Read only";
            readOnlyBox.Checked = node.Controlled.GetIsReadOnly();

            pendingRefresh = new Button();
            pendingRefresh.AutoSize = true;
            pendingRefresh.Text = "Sync";
            pendingRefresh.Click += button1_Click;
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;

            FlowLayoutPanel bottom = new FlowLayoutPanel();
            bottom.Dock = DockStyle.Bottom;
            bottom.AutoSize = true;
            bottom.Controls.AddRange(new Control[] { loadedBox, readOnlyBox, pendingRefresh, ok, cancel });

            Controls.Add(projectGrid);
            Controls.Add(bottom);
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new Size(420, 480);
            StartPosition = FormStartPosition.CenterParent;

            // The grid works on a copy, so Cancel leaves the project's details as they were.
            selectedProject = Copy(node.Controlled.GetProjectView().GetProject());
        }

        public override void Refresh()
        {
            projectGrid.SelectedObject = selectedProject;
            base.Refresh();
        }

        protected override void OnLoad(EventArgs e)
        {
            projectGrid.SelectedObject = selectedProject;
            base.OnLoad(e);
        }

        public static DialogResult PickProject(MapDocumentNode node, out ProjectInfo info, out bool loaded, out bool readOnly)
        {
            using (MainForm dialog = new MainForm(node))
            {
                DialogResult result = dialog.ShowDialog();
                info = dialog.selectedProject;
                loaded = dialog.loadedBox.Checked;
                readOnly = dialog.readOnlyBox.Checked;
                return result;
            }
        }

        private static ProjectInfo Copy(ProjectInfo project)
        {
            if (project == null)
                return new ProjectInfo();
            return JsonConvert.DeserializeObject<ProjectInfo>(JsonConvert.SerializeObject(project));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Docking.Native;
using ProjectInfoMapping;
using SollaBex.Core;
using SollaBex.HttpApi.Projects;

namespace ProjectSelection
{
    /// <summary>
    /// The "open project" picker of the main window (AsyncSnapshotHost.LoadAsync): lists the
    /// user's server projects, one row each (id, customer, car), and hands back the id of the row
    /// chosen with OK, or 0 when none is chosen. The service its caller hands over is not needed
    /// for that.
    /// </summary>
    public class ProjectPickerForm : Form
    {
        private readonly List<ProjectDto> projects;
        private readonly ListBox projectList;
        private readonly Button okButton;
        private readonly Button cancelButton;

        public ProjectPickerForm(List<ProjectDto> projects, ProjectService service)
        {
            this.projects = projects;

            projectList = new ListBox();
            projectList.Dock = DockStyle.Fill;
            projectList.BackColor = Color.FromArgb(64, 64, 64);
            projectList.ForeColor = Color.FromArgb(224, 224, 224);
            projectList.BorderStyle = BorderStyle.FixedSingle;
            projectList.DoubleClick += OnListDoubleClick;
            foreach (ProjectDto project in projects)
                projectList.Items.Add(Describe(project));

            okButton = new Button();
            okButton.Text = "OK";
            okButton.DialogResult = DialogResult.OK;
            okButton.Dock = DockStyle.Right;
            okButton.FlatStyle = FlatStyle.Flat;
            cancelButton = new Button();
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Dock = DockStyle.Right;
            cancelButton.FlatStyle = FlatStyle.Flat;

            Panel buttons = new Panel();
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 30;
            buttons.Padding = new Padding(4);
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(cancelButton);

            Controls.Add(projectList);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            BackColor = Color.FromArgb(40, 40, 40);
            ForeColor = Color.FromArgb(224, 224, 224);
            ClientSize = new Size(420, 300);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
        }

        /// <summary>
        /// The id of the selected project, 0 when no row is selected.
        /// </summary>
        public int SelectedProjectId
        {
            get
            {
                int index = projectList.SelectedIndex;
                return index < 0 ? 0 : projects[index].Id;
            }
        }

        private void OnListDoubleClick(object sender, EventArgs e)
        {
            if (projectList.SelectedIndex < 0)
                return;
            DialogResult = DialogResult.OK;
        }

        private static string Describe(ProjectDto project)
        {
            // A project whose details can't be read is still listed, by its id.
            try
            {
                ProjectInfo info = project.SerializedProjectInfo.DeserializeGzip<ProjectInfo>();
                return string.Join("  ", project.Id, info.Customer, info.CarBrand, info.CarModel);
            }
            catch (Exception)
            {
                return project.Id.ToString();
            }
        }
    }
}

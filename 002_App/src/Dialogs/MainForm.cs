/*
 * On confirmation, the click handler reloads pendingPath's document asynchronously, then takes the
 * project from the reloaded model and repaints.
 */
using System;
using System.Windows.Forms;
using App.Graphing.ProjectModels;

namespace Dialogs
{
    public partial class MainForm : Form
    {
        async void button1_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do you want sync?", "Sync?", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
            {

                // pendingRefresh stays disabled during the read; the finally re-enables it even if
                // the read throws.
                pendingRefresh.Enabled = false;
                try
                {
                    await pendingPath.ReadDocumentAsync();
                }
                finally
                {
                    pendingRefresh.Enabled = true;
                }

                // Reached only when the read succeeds.
                selectedProject = ((DocumentModel2)pendingPath.Controlled).GetProjectView().GetProject();

                this.Refresh();
            }
        }
    }
}

using System.Windows.Forms;
using SollaBex.Core;
using SollaBex.Mod.Installer;

namespace Dialogs
{
    /// <summary>
    /// The fields the sync button works on: the button it turns off while the open project's node
    /// syncs, the node, and the project info read back afterwards.
    /// </summary>
    public partial class MainForm
    {
        private Button pendingRefresh;
        private MapDocumentNode pendingPath;
        private ProjectInfo selectedProject;
    }
}

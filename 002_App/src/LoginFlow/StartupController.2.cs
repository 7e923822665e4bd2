using System.Windows.Forms;
using App.DynamicBinding;

namespace LoginFlow
{
    internal partial class StartupController
    {
        partial void CreateMainWindow(ref Form mainWindow)
        {
            mainWindow = new AsyncSnapshotHost(GetSession(), GetProfile());
        }
    }
}

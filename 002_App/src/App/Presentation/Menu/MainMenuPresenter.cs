using System;
using System.Windows.Forms;
using App.DynamicBinding;
using App.Graphing.Data;
using App.Graphing.Formatting;
using Menus.Contracts;

namespace App.Presentation.Menu
{
    /// <summary>
    /// The main window's menu bar as the solution menus see it (MenuHost): their menus are put on
    /// the bar and taken off, and the bar is laid out again once they are in.
    /// </summary>
    public class MainMenuPresenter : MenuHost
    {
        private readonly AsyncSnapshotHost host;

        public MainMenuPresenter(AsyncSnapshotHost host)
        {
            this.host = host;
        }

        public void AttachMenu(ToolStripMenuItem menuItem) => host.AttachMenu(menuItem);

        public void DetachMenu(ToolStripMenuItem menuItem) => host.DetachMenu(menuItem);

        public void SetEnabled(bool enabled) => host.GetMainMenu().Enabled = enabled;

        public void Report(int code, string title, string message) => MessageBox.Show(host, message, title);

        public void Commit() => host.GetMainMenu().PerformLayout();

        // The contract's other members have no caller in the tree.
        public void SetIndex(int index) => throw new NotSupportedException();

        public void Reset() => throw new NotSupportedException();

        public void SetDepth(int depth) => throw new NotSupportedException();

        public PageNavigator Source() => throw new NotSupportedException();

        public DataFormatAdapter Mode() => throw new NotSupportedException();

        public void Mode(DataFormatAdapter mode) => throw new NotSupportedException();

        public void SetRange(int start, int end) => throw new NotSupportedException();

        public void Scale(double scaleX, double scaleY) => throw new NotSupportedException();

        public void Clear() => throw new NotSupportedException();
    }
}

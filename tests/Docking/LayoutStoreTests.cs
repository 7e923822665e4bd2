using System;
using System.IO;
using Xunit;

namespace Tests.Docking
{
    // Docking.DockableContentHost keeps its forms in a Dictionary<string, FentaNia.DockableForm>,
    // which Mono cannot load (DockableForm has a WPF-typed property), so the layout string is
    // followed through the store the host's SerializedLayoutString reads and writes:
    // AppConfiguration.Gui.GetTheme/SetTheme.
    public class LayoutStoreTests
    {
        [Fact]
        public void LayoutStringIsWrittenToTheConfigurationFileAndReadOnTheNextStart()
        {
            string dir = Path.Combine(Path.GetTempPath(), "layout-" + Guid.NewGuid().ToString("N"));
            string path = Path.Combine(dir, "settings.json");
            const string layout = "<LayoutRoot><RootPanel><LayoutAnchorablePane Side=\"Bottom\">"
                + "<LayoutAnchorable ContentId=\"ListBrowserForm\" /></LayoutAnchorablePane></RootPanel></LayoutRoot>";
            try
            {
                var first = new SollaBex.AppConfiguration(path);
                // First start: nothing stored, so DockingArea.Initialize falls back to the default layout.
                Assert.Null(first.Gui.GetTheme());

                first.Gui.SetTheme(layout);

                Assert.True(File.Exists(path));
                var next = new SollaBex.AppConfiguration(path);
                Assert.Equal(layout, next.Gui.GetTheme());
            }
            finally
            {
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
        }
    }
}

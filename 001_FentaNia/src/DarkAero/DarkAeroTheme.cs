using Xceed.Wpf.AvalonDock.Themes;

namespace SollaBex.DarkAero
{
	/// <summary>
	/// The dark docking theme that DockingArea.Initialize sets on its manager.
	/// </summary>
	public class DarkAeroTheme : Theme
	{
	}
}

using Xceed.Wpf.AvalonDock;

namespace FentaNia
{
	/// <summary>
	/// The docking manager that each DockingArea creates and hosts; the area uses it only as a
	/// DockingManager (theme, layout, document context menu).
	/// </summary>
	public class MagicManager : DockingManager
	{
	}
}

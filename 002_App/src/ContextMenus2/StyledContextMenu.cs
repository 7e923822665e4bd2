/*
 * Builds a context menu strip drawn by the professional renderer, with colours from a
 * MenuColorTable built over a new ThemePalette; the container constructor also registers the menu
 * with that container.
 */
using MenuRendering;
using Theming;
using ToolStripRendering;
using InteractiveLabels;
using ContextMenus2;
using Docking.Items;
using Menus3;
using ToolStripStyling;
using LabelStyling;

using System.Windows.Forms;

namespace ContextMenus2
{
	public partial class StyledContextMenu : System.Windows.Forms.ContextMenuStrip
	{
		public StyledContextMenu()
		{
			PrepareContextMenu(this);
			this.RenderMode = ToolStripRenderMode.Professional;
			// Assigned after RenderMode so this colour-table renderer, not the stock one, draws
			// the menu.
			this.Renderer = new ToolStripProfessionalRenderer(new MenuColorTable(new ThemePalette()));
		}
		public StyledContextMenu(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			this.RenderMode = ToolStripRenderMode.Professional;
			this.Renderer = new ToolStripProfessionalRenderer(new MenuColorTable(new ThemePalette()));
		}
		internal static void PrepareContextMenu(object menu) { }
	}
}

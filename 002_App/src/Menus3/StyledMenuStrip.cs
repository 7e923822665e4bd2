/*
 * A main menu strip drawn by the professional renderer, using MenuColorTable colours from a new
 * ThemePalette, the same styling as the context menu.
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

namespace Menus3
{
	public partial class StyledMenuStrip : System.Windows.Forms.MenuStrip
	{
		public StyledMenuStrip()
		{
			ApplyMenuStripStyle(this);
			this.RenderMode = ToolStripRenderMode.Professional;
			// Assigned last so this renderer, not the stock professional one, paints the strip.
			this.Renderer = new ToolStripProfessionalRenderer(new MenuColorTable(new ThemePalette()));
		}
		internal static void ApplyMenuStripStyle(object menu) { }
	}
}

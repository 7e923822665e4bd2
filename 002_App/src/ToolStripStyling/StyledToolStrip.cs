/*
 * A toolbar with a fixed size, painted by the professional renderer with ToolStripColorTable
 * colours over a new ThemePalette.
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

namespace ToolStripStyling
{
	public class StyledToolStrip : System.Windows.Forms.ToolStrip
	{
		public StyledToolStrip()
		{
			this.RenderMode = ToolStripRenderMode.Professional;
			// With AutoSize off, the strip keeps the size it is given instead of following its
			// items.
			this.AutoSize = false;
			this.Renderer = new ToolStripProfessionalRenderer(new ToolStripColorTable(new ThemePalette()));
		}
	}
}

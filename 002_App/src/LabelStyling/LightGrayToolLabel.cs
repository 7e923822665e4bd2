/*
 * A toolstrip text label whose text colour is set to Gainsboro when it is constructed.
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
using System.Drawing;

namespace LabelStyling
{
	public class LightGrayToolLabel : System.Windows.Forms.ToolStripLabel
	{
		/// <summary>
		/// A menu caption in the menus' grey.
		/// </summary>
		public LightGrayToolLabel(string text) : base(text)
		{
			// Runs after the base constructor has stored the text; a ForeColor assigned later
			// still overrides it.
			ApplyForeColor();
		}

		private void ApplyForeColor()
		{
			this.ForeColor = Color.Gainsboro;
		}
	}
}

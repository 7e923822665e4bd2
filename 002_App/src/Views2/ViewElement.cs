/*
 * Cloneable cell style holding font, wrapping, alignment, border and colors. DrawCell paints a
 * referenced cell into a RectangleF within a GraphicsScope, while Measure returns a Size for the
 * cell from a given input Size.
 */
#pragma warning disable 1591
using System;
using System.CodeDom.Compiler;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;
using CellEvents;
using Drawing.Elements;
using GraphicsScopes;
using GridControls;
namespace Views2
{
	public interface ViewElement : ICloneable
	{
		Font Font { get; set; }
		/// <summary>
		/// Takes the grid as input, so the font used for drawing may differ from the Font property.
		/// </summary>
		Font GetDrawingFont(GridBase2 p0_);
		bool WordWrap { get; set; }
		CellAlignment TextAlignment { get; set; }
		BorderStyle2 Border { get; set; }
		Color BackColor { get; set; }
		Color ForeColor { get; set; }
		void DrawCell(CellReference p0_, GraphicsScope p1_, RectangleF p2_);
		Size Measure(CellReference p0_, Size p1_);
	}
}

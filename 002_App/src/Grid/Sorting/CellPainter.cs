/*
 * Paints a list column cell from graphics, bounds, index, column, pressed state and style, and
 * returns a bool.
 */
using System.Drawing;
namespace Grid.Sorting
{
	public delegate bool CellPainter(Graphics g, Rectangle r, int columnIndex, Columns.ListColumn column, bool isPressed, Styles.CellStyle stateStyle);
}

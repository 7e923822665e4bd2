/*
 * Declares custom drawing for list view items and sub-items, each returning a bool to its caller.
 * It also declares hit testing at an x, y point and computing an edit rectangle for a cell from
 * its preferred size.
 */
using HitTesting;
namespace Rendering.ListView
{
	public interface ItemRenderer
	{
		bool RenderItem(System.Windows.Forms.DrawListViewItemEventArgs e, System.Drawing.Graphics g, System.Drawing.Rectangle itemBounds, object rowObject);
		bool RenderSubItem(System.Windows.Forms.DrawListViewSubItemEventArgs e, System.Drawing.Graphics g, System.Drawing.Rectangle cellBounds, object rowObject);
		void HitTest(HitTestInfo hitTestInfo, int x, int y);
		System.Drawing.Rectangle GetEditRectangle(System.Drawing.Graphics g, System.Drawing.Rectangle cellBounds, Cells.CellData item, int subItemIndex, System.Drawing.Size preferredSize);
	}
}

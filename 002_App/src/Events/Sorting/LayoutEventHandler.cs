/*
 * Handler signature that carries a ColumnSelectedEventArgs.
 */
using Events.ColumnSelection;
namespace Events.Sorting
{
	public delegate void LayoutEventHandler(object sender, ColumnSelectedEventArgs e);
}

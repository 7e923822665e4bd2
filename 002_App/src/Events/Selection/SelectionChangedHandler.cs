/*
 * Handler signature that carries a ColumnEventArgs.
 */
using Events.Column;
namespace Events.Selection
{
	public delegate void SelectionChangedHandler(object sender, ColumnEventArgs e);
}

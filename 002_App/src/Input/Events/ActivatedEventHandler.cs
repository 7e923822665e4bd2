/*
 * Handler whose sender is a CellHosting.CellHost and whose argument is a
 * SelectionChangingEventArgs.
 */
namespace Input.Events
{
	public delegate void ActivatedEventHandler(CellHosting.CellHost sender, SelectionEvents.SelectionChangingEventArgs e);
}

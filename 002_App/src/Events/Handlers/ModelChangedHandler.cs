/*
 * Event handler signature for ValueEvents.ValueChangedEventArgs notifications.
 */
namespace Events.Handlers
{
	public delegate void ModelChangedHandler(object sender, ValueEvents.ValueChangedEventArgs e);
}

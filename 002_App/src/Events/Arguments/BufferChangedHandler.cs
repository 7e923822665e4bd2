/*
 * Event handler signature that carries a PositionEventArgs.
 */
using Events2;
namespace Events.Arguments
{
	public delegate void BufferChangedHandler(object sender, PositionEventArgs args);
}

/*
 * Event handler signature that receives the sender and a CancelableValueEventArgs.
 */
namespace EventHandlers
{
    using Events.CancelableValue;

    public delegate void ObjectEventHandler(object sender, CancelableValueEventArgs e);
}

/*
 * Handler signature that receives a CancelEvents.CancelRangeEventArgs.
 */
namespace Events.Notify
{
	public delegate void NotifyHandler(object sender, CancelEvents.CancelRangeEventArgs e);
}

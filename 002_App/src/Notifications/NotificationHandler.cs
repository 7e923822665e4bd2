/*
 * Sender-and-arguments handler signature using the RangeEventArgs from the Events.Range namespace.
 */
namespace Notifications
{
    using Events.Range;

    public delegate void NotificationHandler(object sender, RangeEventArgs e);
}

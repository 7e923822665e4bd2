/*
 * Sender-and-arguments handler signature using the RangeEventArgs from the RangeEvents namespace.
 */
namespace Events5
{
    using RangeEvents;

    public delegate void ItemEventHandler(object sender, RangeEventArgs e);
}

/*
 * Sender-and-arguments handler signature carrying a TripleRangeEventArgs.
 */
namespace ValueChanges
{
    using TripleRegionEvents;

    public delegate void ValueChangedHandler(object sender, TripleRangeEventArgs e);
}

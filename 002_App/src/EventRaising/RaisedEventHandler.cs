/*
 * Event handler signature that receives the sender and a ValueEventArgs.
 */
namespace EventRaising
{
    using Events.Value;

    public delegate void RaisedEventHandler(object sender, ValueEventArgs e);
}

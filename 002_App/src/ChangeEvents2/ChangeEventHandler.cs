/*
 * Event handler signature in the usual sender-plus-arguments shape, carrying a ChangeEventArgs.
 */
namespace ChangeEvents2
{
    using ChangeEvents;

    public delegate void ChangeEventHandler(object sender, ChangeEventArgs e);
}

/*
 * Handler signature whose argument is a CancelableAction.
 */
using Cancellation;
namespace Events.Tree
{
	public delegate void ElementEventHandler(object sender, CancelableAction e);
}

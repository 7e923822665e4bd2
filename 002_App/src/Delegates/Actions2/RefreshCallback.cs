/*
 * Callback that takes no arguments and returns nothing.
 */
namespace Delegates.Actions2
{
	public delegate void RefreshCallback();
}

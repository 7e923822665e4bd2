/*
 * Delegate that converts any object value to a string.
 */
namespace Delegates.Formatting
{
	public delegate string ValueFormatter(object value);
}

/*
 * Takes any number of arguments as an object array and returns an object; callers may pass the
 * arguments separately or as one array.
 */
namespace Delegates.Params
{
	public delegate object VariadicHandler(params object[] arguments);
}

/*
 * Delegate that takes a row object and returns an object obtained from it.
 */
namespace Delegates.Accessors
{
	public delegate object ColumnFilter(object rowObject);
}

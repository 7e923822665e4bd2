/*
 * Takes a row object and returns a value for it, typed as object.
 */
namespace Grid.Accessors
{
	public delegate object RowValueProvider(object rowObject);
}

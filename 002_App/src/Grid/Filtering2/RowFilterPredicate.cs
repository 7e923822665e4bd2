/*
 * Returns true or false for a single row object, as a filter test.
 */
namespace Grid.Filtering2
{
	public delegate bool RowFilterPredicate(object rowObject);
}

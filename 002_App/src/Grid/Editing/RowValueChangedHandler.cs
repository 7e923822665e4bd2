/*
 * Callback that receives a row object and the new value for it.
 */
namespace Grid.Editing
{
	public delegate void RowValueChangedHandler(object rowObject, object newValue);
}

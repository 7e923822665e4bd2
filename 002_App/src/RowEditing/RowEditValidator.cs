/*
 * Delegate that takes a row object and a new bool value and returns a bool.
 */
namespace RowEditing
{
    public delegate bool RowEditValidator(object rowObject, bool newValue);
}

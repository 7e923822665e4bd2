/*
 * Delegate that returns a string for a ListColumn alone, with no model object.
 */
namespace ColumnText
{
    using Columns;

    public delegate string ColumnTextGetter(ListColumn column);
}

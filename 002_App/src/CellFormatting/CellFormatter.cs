/*
 * Delegate that produces a string for a model object within a given ListColumn.
 */
namespace CellFormatting
{
    using Columns;

    public delegate string CellFormatter(ListColumn column, object modelObject);
}

/*
 * Callback that receives a group Element together with a SortableColumn.
 */
namespace GroupActions
{
    using Elements;
    using Sorting2;

    public delegate void GroupActionHandler(Element group, SortableColumn parms);
}

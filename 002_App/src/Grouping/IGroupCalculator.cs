/*
 * Builds Element groups for a SortableColumn, maps indexes to group and row positions, counts per
 * index, and moves an item from one group and index pair to another.
 */
namespace Grouping
{
    using System.Collections.Generic;
    using Elements;
    using Sorting2;

    public interface IGroupCalculator
    {
        IList<Element> GetGroups(SortableColumn column);

        int GetGroupIndex(Element group, int index);

        int GroupCount(int index);

        int GetRowIndex(Element group, int index);

        void MoveGroup(int fromGroup, int fromIndex, int toGroup, int toIndex);
    }
}

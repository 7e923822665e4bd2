using CheckedListViewControls;

namespace ListBinding
{
    public partial class BindableListView
    {
        /// <summary>
        /// Shows the records as a tree in the tree list: a record's children are the records whose
        /// parent key (ListName) is its key (DataMember).
        /// </summary>
        public BindableListView(CheckedListView treeList) : base(treeList)
        {
            grid = treeList;
            SetItemState(treeList, new CheckedListView.HeaderStyle(CanExpand));
            SetChangeKind(treeList, new CheckedListView.CellStyle(GetChildren));
        }
    }
}

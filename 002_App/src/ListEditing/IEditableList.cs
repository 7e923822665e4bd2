/*
 * List editing: BeginUpdate, adding and updating NodeCollection items, and replacing or removing
 * ChildView entries.
 */
namespace ListEditing
{
    using MapTreeEntries;
    using Items;

    public interface IEditableList
    {
        void BeginUpdate();

        void AddItem(NodeCollection item);

        void UpdateItem(NodeCollection item);

        void ReplaceItem(ChildView view);

        void RemoveItem(ChildView view);
    }
}

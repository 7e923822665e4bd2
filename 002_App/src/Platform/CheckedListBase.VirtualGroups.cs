namespace Platform
{
    /// <summary>
    /// The groups of a virtual list's rows, as the list view asks for them while it draws:
    /// the n-th row of a group, the group of a row, and the range of rows about to be shown.
    /// </summary>
    public interface IVirtualGroups
    {
        int GetGroupMember(Elements.Element group, int n);

        int GetGroup(int itemIndex);

        void CacheHint(int fromGroup, int fromIndex, int toGroup, int toIndex);
    }

    public partial class CheckedListBase
    {
        /// <summary>The groups of the rows, when they are shown in groups.</summary>
        public IVirtualGroups VirtualGroups { get; set; }
    }
}

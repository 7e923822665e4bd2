namespace CheckedListViewControls
{
    public partial class CheckedListView
    {
        /// <summary>
        /// Shows the tree again from its roots, fetching the children anew; the rows open before
        /// stay open, or with preserveState false all rows start closed.
        /// </summary>
        public virtual void RebuildAll(bool preserveState)
        {
            if (!preserveState)
                CollapseAll();
            Roots = Roots;
        }
    }
}

namespace Platform
{
    /// <summary>An object list in virtual mode: rows are made only when they are shown.</summary>
    public class ModuleListViewBase : ObjectListView
    {
        public ModuleListViewBase()
        {
            VirtualMode = true;
        }
    }
}

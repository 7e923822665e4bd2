namespace Indexing
{
    /// <summary>
    /// The keys of SollaBexLauncher's options stores. InitializeStores fills the first four; the
    /// callers name the same stores under the other names, which share their values. The viewer
    /// options are 0, which callers also write as (ResourceIndex)0 and default(ResourceIndex).
    /// </summary>
    public enum ResourceIndex
    {
        Viewer = 0,
        DiffColors = 1,
        GridColors = 2,
        GraphStyle = 3,
        General = Viewer,
        Primary = Viewer,
        Settings = Viewer,
        ViewerSettings = Viewer,
        Chart = GridColors,
        ColorScheme = GridColors,
        Navigation = GraphStyle,
    }
}

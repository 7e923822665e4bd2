namespace WindowSaveOptions
{
    /// <summary>How WindowStatePersistence.PersistentForm.Save reads a window's state.</summary>
    [System.Flags]
    public enum DockFlags
    {
        None = 0,
        MdiChild = 1,
    }
}

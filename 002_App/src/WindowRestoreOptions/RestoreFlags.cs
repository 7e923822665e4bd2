namespace WindowRestoreOptions
{
    /// <summary>What WindowStatePersistence.PersistentForm.Load applies to a window.</summary>
    [System.Flags]
    public enum RestoreFlags
    {
        None = 0,
        Location = 1,
        Size = 2,
        WindowState = 4,
        Minimized = 8,
    }
}

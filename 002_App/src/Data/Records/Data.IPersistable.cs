namespace Persistence.Storage
{
    /// <summary>
    /// Load, Save and Discard take no arguments, so each acts on the object's own state.
    /// </summary>
    public interface IPersistable
    {
        void Load();
        void Save();
        void Discard();
    }
}

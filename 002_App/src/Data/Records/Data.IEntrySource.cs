namespace Persistence.Snapshots
{
    public interface IEntrySource
    {
        /// <summary>
        /// Returns a concrete List, so callers can add, remove or reorder entries on the returned
        /// object.
        /// </summary>
        System.Collections.Generic.List<global::Addressing.MapEntity> GetEntries();
    }
}

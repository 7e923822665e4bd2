namespace Values.Lookup
{
    /// <summary>
    /// Answers per content node whether it has an entry, and finds that entry.
    /// </summary>
    public interface ConverterBase
    {
        bool Exists(global::Content.ContentNode node);
        global::Content.ContentEntry Find(global::Content.ContentNode node);
    }
}

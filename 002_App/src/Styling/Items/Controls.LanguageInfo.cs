namespace Text.Rendering
{
    /// <summary>
    /// There is one lookup per message kind, each keyed by its own code type.
    /// </summary>
    public interface LanguageInfo
    {
        string GetErrorMessage(global::ErrorCode code);
        string GetHintMessage(global::LookupKey key);
        string GetWarningMessage(global::Enumerations.WarningCode kind);
        string GetInfoMessage(global::InfoCode code);
        string Name { get; }
    }
}

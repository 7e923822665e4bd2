namespace SettingsStorage2
{
    /// <summary>PersistentSettings' settings by name.</summary>
    public class SettingDictionary : System.Collections.Generic.Dictionary<string, App.Binding3.ParameterBinding>
    {
    }

    /// <summary>What PersistentSettings writes: every setting, or only the changed ones.</summary>
    [System.Flags]
    public enum SerializationOptions
    {
        None = 0,
        ModifiedOnly = 1,
    }
}

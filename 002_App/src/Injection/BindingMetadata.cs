namespace Injection
{
    using App.Settings3;

    /// <summary>
    /// The metadata every new binding starts with (BindingConfiguration's constructor).
    /// </summary>
    public class BindingMetadata : ISettingsStore
    {
    }
}

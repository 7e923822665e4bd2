namespace App.Settings3
{
    /// <summary>
    /// A binding's metadata, which request constraints test; the program sets and reads none.
    /// </summary>
    public interface ISettingsStore
    {
    }
}

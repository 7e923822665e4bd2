namespace DialogControls
{
    /// <summary>
    /// Text by key for ControlManager's error message. The tree holds no table for these keys,
    /// so the key itself is the text.
    /// </summary>
    internal static class Localisation
    {
        internal static string GetString(string key)
        {
            return key;
        }
    }
}

namespace App.Kinds
{
    /// <summary>
    /// Chooses which adapter a control falls back to while it is not device-backed.
    /// </summary>
    public enum ControlKind
    {
        List = 0,
        Range = 1,
        // The names DiffNodeController gives its page (list) and pending page (range) controls.
        Primary = List,
        Secondary = Range
    }
}

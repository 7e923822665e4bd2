using System;

namespace Platform
{
    /// <summary>The keys and buttons held down, as flags.</summary>
    [Flags]
    public enum KeyModifiers
    {
        None = 0,
        Primary = 1,
        Secondary = 16,
        Tertiary = 32
    }
}

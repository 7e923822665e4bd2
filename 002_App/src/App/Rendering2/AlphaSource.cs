namespace App.Rendering2
{
    /// <summary>A painter that sets how opaque it is drawn over the list, from 0 (clear) to 255.</summary>
    public interface AlphaSource
    {
        int GetOpacity();
    }
}

namespace GridCaptionBases
{
    /// <summary>The base of App.Grid.Captions.CaptionOption, which names no member of it.</summary>
    public class CaptionOptionBase
    {
    }
}

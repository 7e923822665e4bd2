namespace nfDPMifE3dVqIbMGfwu
{
    /// <summary>The base of App.Grid.Captions.CaptionOption, which names no member of it.</summary>
    public class Bp0245fULo9D3D9Y04B
    {
    }
}

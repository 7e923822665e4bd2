using nfDPMifE3dVqIbMGfwu;

namespace App.Grid.Captions
{
    /// <summary>
    /// Only adds a caption string, which is null until SetCaption is called.
    /// </summary>
    public class CaptionOption : Bp0245fULo9D3D9Y04B
    {
        string caption;
        public string GetCaption()
    {
        return caption;
    }

    public  void SetCaption(string a)
    {
        caption = a;
    }
    }
}

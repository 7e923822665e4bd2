/*
 * Holds a caption string on top of CaptionOptionBase, read and written through a plain getter and
 * setter.
 */
using GridCaptionBases;

namespace App.Grid.Captions
{
    public class CaptionOption : CaptionOptionBase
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

using System.Drawing;

namespace Highlighting
{
    /// <summary>
    /// One highlighted address range of the dump (Data.Refresh.FormCollection's items): from X up
    /// to Y, drawn in the tint; SollaBex.Maps.MapBuilder makes one per map.
    /// </summary>
    public class Highlight
    {
        private int x;
        private int y;
        private Color tint;

        public void SetX(int value) => x = value;

        public void SetY(int value) => y = value;

        public void SetTint(Color value) => tint = value;

        // Read by the address scroll bar, which draws each range on its track.
        public int GetX() => x;

        public int GetY() => y;

        public Color GetTint() => tint;
    }
}

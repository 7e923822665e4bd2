using System.Drawing;
using Platform;

namespace App.Rendering2
{
    /// <summary>Something drawn over an object list, within the given bounds.</summary>
    public interface Painter
    {
        void Draw(ObjectListView listView, Graphics g, Rectangle r);
    }
}

using System.Windows.Forms;

namespace CursorEffects
{
    public partial class HoverCursorControl
    {
        /// <summary>
        /// Shows the cursor over the cells while active.
        /// </summary>
        public HoverCursorControl(Cursor cursor, bool active)
        {
            hoverCursor = cursor;
            isActive = active;
        }
    }
}

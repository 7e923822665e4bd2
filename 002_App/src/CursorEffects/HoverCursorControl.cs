/*
 * Changes the grid control's cursor while the pointer is over a cell. On enter it sets the stored
 * hover cursor, and on leave it clears it. Both steps run only when isActive is set and a hover
 * cursor has been stored.
 */
using System;
using System.Windows.Forms;

namespace CursorEffects
{
    public partial class HoverCursorControl : GridBase.InteractiveControlBase
    {
        public static readonly object DefaultCursor = new HoverCursorControl(Cursors.Default, true);
        
        public static readonly object HandCursor = new HoverCursorControl(Cursors.Hand, true);
        
        private bool isActive;
        
        /// <summary>
        /// This is kept as object and cast back in HoverCursor, so it must hold a Cursor, which
        /// SetHoverCursor ensures.
        /// </summary>
        private object hoverCursor;
        
        public override void OnMouseEnter(CellEvents.CellReference cell, EventArgs e)
        {
            base.OnMouseEnter(cell, e);
            // Base handling runs first, and isActive then gates the cursor change.
            if (!isActive) return;
            ApplyHoverCursor(cell, e);
        }

        public override void OnMouseLeave(CellEvents.CellReference cell, EventArgs e)
        {
            base.OnMouseLeave(cell, e);
            if (!isActive) return;
            RestoreCursor(cell, e);
        }

        public virtual void ApplyHoverCursor(CellEvents.CellReference cell, EventArgs e)
        {
            if (HoverCursor() == null) return;
            ((Control) cell.Grid).Cursor = HoverCursor();
        }
        
        public virtual void RestoreCursor(CellEvents.CellReference cell, EventArgs e)
        {
            if (HoverCursor() == null) return;
            Control grid = (Control) cell.Grid;
            // If something else changed the cursor after enter, it is left alone, so only this
            // control's cursor gets cleared.
            if (grid.Cursor != HoverCursor()) return;
            grid.Cursor = null;
        }
        
        public Cursor HoverCursor()
        {
            return (Cursor) hoverCursor;
        }
        
        public void SetHoverCursor(Cursor cursor)
        {
            hoverCursor = cursor;
        }
    }
}

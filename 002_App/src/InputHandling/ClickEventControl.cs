/*
 * Turns cell input into one Clicked event. A mouse click counts only when the preceding mouse-down
 * used the left button. A Space or Enter key press counts unless it was already handled. Handlers
 * receive the cell reference as the sender.
 */
using System;
using System.Windows.Forms;

namespace InputHandling
{
    public class ClickEventControl : GridBase.InteractiveControlBase
    {
        /// <summary>
        /// This defaults to MouseButtons.None, so a click with no recorded mouse-down raises
        /// nothing.
        /// </summary>
        private MouseButtons lastMouseButton;
        
        public override void OnMouseDown(CellEvents.CellReference cell, MouseEventArgs e)
        {
            base.OnMouseDown(cell, e);
            lastMouseButton = e.Button;
        }

        public override void OnClick(CellEvents.CellReference cell, EventArgs e)
        {
            base.OnClick(cell, e);
            // For example, after a right-button down, lastMouseButton is Right and the click is
            // ignored.
            if (lastMouseButton != MouseButtons.Left) return;
            RaiseClicked(cell, e);
        }
        
        public override void OnKeyDown(CellEvents.CellReference cell, KeyEventArgs e)
        {
            base.OnKeyDown(cell, e);
            if (e.Handled) return;
            if (e.KeyCode != Keys.Space && e.KeyCode != Keys.Return) return;
            RaiseClicked(cell, e);
            // The key is marked handled so that later handlers skip it.
            e.Handled = true;
        }

        public event EventHandler Clicked
        {
            // Synchronized locks the instance during add and remove, so concurrent subscriptions
            // don't overwrite each other's delegate.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                clickedHandler = (EventHandler)global::System.Delegate.Combine(clickedHandler, value);
            }
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                clickedHandler = (EventHandler)global::System.Delegate.Remove(clickedHandler, value);
            }
        }
        
        private EventHandler clickedHandler;
        
        public virtual void RaiseClicked(CellEvents.CellReference cell, EventArgs e)
        {
            // With no subscribers the field stays null and raising does nothing.
            if (clickedHandler == null) return;
            clickedHandler.Invoke(cell, e);
        }
    }
}

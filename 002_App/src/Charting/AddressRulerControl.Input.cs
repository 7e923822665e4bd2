/*
 * Handles keyboard and mouse input for a ruler that spreads AxisX times AxisY cells evenly along
 * the control's width between leftMargin and rightMargin, in row-major order. Arrow keys move
 * cursorPosition one cell at a time. Stepping past either end shifts AddressOffset by the
 * FormatAdapter count and notifies the context handler. The pixel helpers turn a cell index into
 * an x position, or an x position back into a cell. Key-down records modifier flags that
 * OnMouseDown later reads, and key-up clears them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;
using Addressing;
using global::Selection;
using App.Graphing.Matrices;
using Contexts;
using DragEditableViews;
using App.Graphing.Formatting;
using ColorSchemedViews;
using Mapping.Offsets;
using KeyedMapViews;
using Rendering.Contracts;
#pragma warning disable CS0108
namespace Charting
{
    public partial class AddressRulerControl : UserControl, DraggableControl, IRenderable, ControlEntry, Control2, IColorScheme, IZoomable, IAxisBound
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // ctrlHeld takes the Shift state and isLoaded the Control state. Both stay set until
            // OnKeyUp, and OnMouseDown reads ctrlHeld to choose between scaling and dragging.
            ctrlHeld = IsShiftDown(e);
            isLoaded = IsControlDown(e);
            // The arrow keys move the cursor only when edit mode is off.
            if (GetKeyCode(e) == Keys.Right)
            {
                if (!EditMode)
                    ScrollForward();
            }
            else if (GetKeyCode(e) == Keys.Left && !EditMode)
            {
                ScrollBackward();
            }

            // When edit mode is off, H and G change the Y axis by -1 and +1. In edit mode, the
            // plus and minus keys on the main row or the keypad change the modifier by one, notify
            // listeners and repaint.
            if (!EditMode)
            {
                if (GetKeyCode(e) == Keys.H)
                    AdjustAxisY(-1);
                else if (GetKeyCode(e) == Keys.G)
                    AdjustAxisY(1);
            }
            else if (GetKeyCode(e) == Keys.Oemplus || GetKeyCode(e) == Keys.Add)
            {
                ApplyModifierDelta(1d);
                NotifyModifierChanged();
                InvalidateControl(this);
            }
            else if (GetKeyCode(e) == Keys.OemMinus || GetKeyCode(e) == Keys.Subtract)
            {
                ApplyModifierDelta(-1d);
                NotifyModifierChanged();
                InvalidateControl(this);
            }
            // The base key handling runs after every key, whether this method acted on it or not.
            HandleKeyDown(this, e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ScrollBackward()
        {
            // The cell is flattened row-major, so with AxisX 4, row 1 column 2 is index 6.
            // Stepping back from index 0 gives -1, which triggers the scroll below.
            int index = cursorPosition.Y * GetElementSize(AxisX) + cursorPosition.X;
            index--;
            if (index < 0)
            {
                // The offset moves back by one cell's count and is announced to the context
                // listener before the cursor is set on the first cell.
                AddressOffset -= GetCountValue(FormatAdapter);
                index = 0;
                if (context != null)
                    RaiseEventHandler(context, this, null);
            }
            // The clamped index is split back into row and column using the same AxisX width.
            cursorPosition.Y = index / GetElementSize(AxisX);
            cursorPosition.X = index % GetElementSize(AxisX);
            InvalidateControl(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ScrollForward()
        {
            int index = cursorPosition.Y * GetElementSize(AxisX) + cursorPosition.X;
            index++;
            // Scrolling happens once the incremented index reaches the product of both axis
            // sizes. With 4 by 2 cells, the cursor at row 1, column 3 gives index 8, which moves
            // the offset by one count and keeps the cursor on the last cell.
            if (index >= GetElementSize(AxisX) * GetElementSize(AxisY))
            {
                // The multiplier is how far the index went past the last cell. A cursor that was
                // already beyond the grid therefore moves the offset by several counts at once.
                AddressOffset += (index - GetElementSize(AxisX) * GetElementSize(AxisY) + 1) * GetCountValue(FormatAdapter);
                index = GetElementSize(AxisX) * GetElementSize(AxisY) - 1;
                if (context != null)
                    RaiseEventHandler(context, this, null);
            }
            cursorPosition.Y = index / GetElementSize(AxisX);
            cursorPosition.X = index % GetElementSize(AxisX);
            InvalidateControl(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Both flags are cleared whichever key is released.
            ctrlHeld = false;
            isLoaded = false;
            RaiseKeyUp(this, e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int CalculateAddressAtCursor()
        {
            int width, cellCount;
            float cellWidth, offset;
            // All cells share the width between the margins as one strip. With width 400 and 8
            // cells each cell is 50 pixels, so cursor index 3 maps to 150 plus leftMargin.
            width = GetControlWidth(this) - leftMargin - rightMargin;
            cellCount = GetElementSize(AxisX) * GetElementSize(AxisY);
            cellWidth = (float)width / cellCount;
            offset = cellWidth * (cursorPosition.Y * GetElementSize(AxisX) + cursorPosition.X);
            return (int)offset + leftMargin;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Point GetCellFromPosition(int x, int y)
        {
            var width = GetControlWidth(this) - leftMargin - rightMargin;
            var cellCount = GetElementSize(AxisX) * GetElementSize(AxisY);
            float cellWidth = (float)width / cellCount;
            int position = x - leftMargin;
            // A point left of the margin or past the right edge gives EmptyPoint. The y argument
            // plays no part.
            if (position < 0 || position > width)
                return EmptyPoint;
            // With width 400, 8 cells and AxisX 4, a position of 170 gives cell 3.4, which is row
            // 0, column 3.
            float cell = position / cellWidth;
            int row = (int)cell / GetElementSize(AxisX);
            int column = (int)cell - row * GetElementSize(AxisX);
            return new Point(column, row);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int ComputeByteOffset(int index)
        {
            int width = GetControlWidth(this) - leftMargin - rightMargin;
            int cellCount = GetElementSize(AxisX) * GetElementSize(AxisY);
            float cellWidth = (float)width / cellCount;
            // This uses the same scale as CalculateAddressAtCursor but does not add leftMargin, so
            // the result is measured from the margin.
            int offset = (int)((float)index * cellWidth);
            return offset;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnLeave(EventArgs e)
        {
            // Leave subscribers are notified before the base Leave event is raised.
            if (leaveHandler != null)
                RaiseEventHandler(leaveHandler, this, null);
            RaiseLeave(this, e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnMouseClick(MouseEventArgs e)
        {
            // Right clicks, and any click in edit mode, only raise the base MouseClick.
            if (GetMouseButton(e) == MouseButtons.Left && !editMode)
            {
                cursorPosition = GetCellFromPosition(GetMouseX(e), GetMouseY(e));
                if (hoverTarget != null)
                    MoveSpriteTo(hoverTarget, new Point(GetMouseX(e), GetMouseY(e)));
                if (hasHighlight)
                {
                    // With a highlight, the host is set from the selected item's kind and the
                    // click target is told about the point. Otherwise CellClicked subscribers are
                    // raised.
                    SetHost((MapEntity)GetItemValue(selectedItem.Kind));
                    if (clickTarget != null)
                        NotifyMapCenterChanged(clickTarget, selectedItem, new Point(GetMouseX(e), GetMouseY(e)));
                }
                else if (cellClickHandler != null)
                {
                    RaiseEventHandler(cellClickHandler, this, null);
                }
                TakeFocus(this);
                InvalidateControl(this);
            }
            RaiseMouseClick(this, e);
        }

        public event EventHandler CellClicked
        {
            // The event is backed by cellClickHandler, which OnMouseClick raises.
            add { cellClickHandler = CombineDelegates(cellClickHandler, value); }
            remove { cellClickHandler = RemoveDelegate(cellClickHandler, value); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnMouseDown(MouseEventArgs e)
        {
            RaiseMouseDown(this, e);
            // A press on an unfocused control only takes focus and handles nothing else.
            if (!IsFocused(this))
            {
                TakeFocus(this);
                return;
            }
            TakeFocus(this);
            // Presses left of leftMargin fall in the margin, where a left press sets isHovered and
            // the tooltip anchor.
            if (GetMouseX(e) >= leftMargin)
            {
                if (editMode)
                {
                    if (GetMouseButton(e) == MouseButtons.Left)
                    {
                        TooltipAnchor = new Point(GetMouseX(e), GetMouseY(e));
                        dragOrigin = TooltipAnchor;
                        // With ctrlHeld set, the press starts an animation from scale 0, but only
                        // when a ModifierMatrix exists. Without it, the press starts a drag. Both
                        // begin from dragOrigin.
                        if (ctrlHeld)
                        {
                            if (ModifierMatrix != null)
                            {
                                isAnimating = true;
                                currentScale = 0d;
                            }
                        }
                        else
                        {
                            isDragging = true;
                        }
                        InvalidateControl(this);
                    }
                }
                else if (isInitialized && HasPendingUpdate(hoverTarget) && hasHighlight && colorChangedHandler != null)
                {
                    // This runs only outside edit mode, and only when all four conditions before
                    // it hold.
                    colorChangedHandler.Invoke((MapEntity)clickArgs);
                }
            }
            else if (GetMouseButton(e) == MouseButtons.Left)
            {
                isHovered = true;
                TooltipAnchor = new Point(GetMouseX(e), GetMouseY(e));
            }
        }
    }
}

/*
 * Turns mouse movement and release over the ruler into axis rescaling, cell selection, cell
 * painting, hover highlighting and value edits in ModifierMatrix. OnMouseMove decides on each move
 * which of these applies, from isHovered, editMode, the pressed button and the
 * isDragging/isAnimating flags, and OnMouseUp ends a selection drag or a value drag. TooltipAnchor
 * holds the last pointer position and dragOrigin holds where the current drag was last applied.
 * Value drags go through ApplyDragDelta and ApplyModifierDelta, which clamp every edited cell to
 * [Minimum, Maximum].
 */
namespace Charting {
    using App.Graphing.Selections;
    using Contexts;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using DragEditableViews;
    using global::Selection;
    using Mapping.Offsets;
    using ColorSchemedViews;
    using KeyedMapViews;
    using Rendering.Contracts;
    using SpanPlacement;

    public partial class AddressRulerControl : UserControl, DraggableControl, IRenderable, ControlEntry, Control2, IColorScheme, IZoomable, IAxisBound {
        protected override void OnMouseMove(MouseEventArgs a) {
            // Left of leftMargin the cursor becomes a resize cursor; elsewhere it is an arrow.
            SetCursor(this, GetMouseX(a) >= leftMargin ? GetArrowCursor() : GetResizeCursor());

            if (isHovered) {
                // The change is measured from the previous anchor, which is reset below, so each
                // move applies only its own step. For example, with Minimum 0, Maximum 100 and
                // width 200, scale is 0.5, so moving down 10 px adds 15 to Maximum (and takes 15
                // from Minimum when signed).
                int deltaY = GetMouseY(a) - TooltipAnchor.Y;
                double scale = (Maximum - Minimum) / GetControlWidth(this);
                Maximum += scale * deltaY * 3d;
                if (IsSigned(FormatAdapter)) {
                    Minimum -= scale * deltaY * 3d;
                }
                // Keeps the range at least 1 wide, and the next check keeps Maximum from passing
                // the format's limit.
                if (Maximum < Minimum + 1d) {
                    Maximum = Minimum + 1d;
                }
                if (Maximum > GetNumericValue(FormatAdapter)) {
                    Maximum = GetNumericValue(FormatAdapter);
                }
                TooltipAnchor = new Point(GetMouseX(a), GetMouseY(a));
            }

            if (editMode) {
                if (GetMouseButton(a) == MouseButtons.Left) {
                    if (GetMouseX(a) >= leftMargin) {
                        // During a selection drag only the anchor moves; the cells are chosen on
                        // mouse up.
                        if (isDragging) {
                            TooltipAnchor = new Point(GetMouseX(a), GetMouseY(a));
                            InvalidateControl(this);
                        } else if (isAnimating && ctrlHeld) {
                            TooltipAnchor = new Point(GetMouseX(a), GetMouseY(a));
                            // dragOrigin moves to the anchor after each step so the same distance
                            // is not applied twice; without Ctrl nothing is applied here and the
                            // whole drag is applied on mouse up.
                            ApplyDragDelta(dragOrigin, TooltipAnchor);
                            dragOrigin = TooltipAnchor;
                            InvalidateControl(this);
                        }
                    }
                } else {
                    // With no left button pressed in edit mode, the cell under the pointer is
                    // painted.
                    TooltipAnchor = new Point(GetMouseX(a), GetMouseY(a));
                    PaintCell(TooltipAnchor);
                    InvalidateControl(this);
                }
            } else {
                if (GetMouseButton(a) == MouseButtons.Left) {
                    cursorPosition = GetCellFromPosition(GetMouseX(a), GetMouseY(a));
                    InvalidateControl(this);
                }
                TooltipAnchor = new Point(GetMouseX(a), GetMouseY(a));
                if (!isLoaded) {
                    UpdateHighlightAtPoint(new Point(GetMouseX(a), GetMouseY(a)));
                }
            }

            RaiseMouseMove(this, a);
        }

        private void UpdateHighlightAtPoint(Point a) {
            if (HighlightMaps == null) {
                return;
            }
            if (GetEntryListCount(HighlightMaps) <= 0) {
                InvalidateControl(this);
                return;
            }

            bool hadHighlight = hasHighlight;
            Point cell = GetCellFromPosition(a.X, a.Y);
            // Row-major index: with an element size of 16, cell (3, 2) gives 2 * 16 + 3 = 35.
            int index = cell.Y * GetElementSize(AxisX) + cell.X;
            hasHighlight = false;

            // Maps are checked in order and a later match overwrites selectedItem, so the last
            // matching map wins; selectedItem is left unchanged when nothing matches.
            foreach (TreeNodeInfo map in HighlightMaps) {
                switch (map.Key) {
                    case DrawPhase.Range:
                        int start = map.Level;
                        // The end is inclusive, so a map covers EndOffset + 1 cells.
                        int end = start + map.EndOffset;
                        if (index >= start && index <= end) {
                            hasHighlight = true;
                            selectedItem = map;
                        }
                        break;
                    // Leading maps cover every index up to EndOffset and Trailing maps every index
                    // from Level on.
                    case DrawPhase.Leading:
                        if (index <= map.EndOffset) {
                            hasHighlight = true;
                            selectedItem = map;
                        }
                        break;
                    case DrawPhase.Trailing:
                        if (index >= map.Level) {
                            hasHighlight = true;
                            selectedItem = map;
                        }
                        break;
                }
            }

            // The leave event is raised only when the pointer moves from a highlighted cell to one
            // that is not highlighted.
            if (hadHighlight && !hasHighlight && leaveHandler != null) {
                RaiseEventHandler(leaveHandler, this, null);
            }
            InvalidateControl(this);
        }

        private void ApplyDragDelta(Point a, Point b) {
            int deltaY = b.Y - a.Y;
            int extent = GetControlHeight(this) - topMargin - bottomMargin;
            // For example, a range of 100 over an extent of 200 px gives 0.5 per pixel, so moving
            // up 10 px (deltaY -10) adds 5.
            double scale = (Maximum - Minimum) / extent;
            double delta = -deltaY * scale;
            currentScale += delta;
            ApplyModifierDelta(delta);
        }

        private void ApplyModifierDelta(double a) {
            if (currentValue != null) {
                // With a point collection every listed cell is changed (Y as row, X as column) and
                // SelectedCell is left alone.
                IEnumerator<Point> enumerator = ((PointCollection)currentValue).GetEnumerator();
                try {
                    while (AdvanceEnumerator(enumerator)) {
                        Point point = enumerator.Current;
                        SetCellValue(ModifierMatrix, point.Y, point.X, GetMatrixCell(ModifierMatrix, point.Y, point.X) + a);
                        // Each result is clamped to [Minimum, Maximum] after the add.
                        if (GetMatrixCell(ModifierMatrix, point.Y, point.X) > Maximum) {
                            SetCellValue(ModifierMatrix, point.Y, point.X, Maximum);
                        }
                        if (GetMatrixCell(ModifierMatrix, point.Y, point.X) < Minimum) {
                            SetCellValue(ModifierMatrix, point.Y, point.X, Minimum);
                        }
                    }
                } finally {
                    if (enumerator != null) {
                        DisposeResource(enumerator);
                    }
                }
                return;
            }

            // Without a collection, only SelectedCell is changed, and only when isEnabled is set.
            if (!isEnabled) {
                return;
            }

            SetCellValue(ModifierMatrix, SelectedCell.Y, SelectedCell.X, GetMatrixCell(ModifierMatrix, SelectedCell.Y, SelectedCell.X) + a);
            if (GetMatrixCell(ModifierMatrix, SelectedCell.Y, SelectedCell.X) > Maximum) {
                SetCellValue(ModifierMatrix, SelectedCell.Y, SelectedCell.X, Maximum);
            }
            if (GetMatrixCell(ModifierMatrix, SelectedCell.Y, SelectedCell.X) < Minimum) {
                SetCellValue(ModifierMatrix, SelectedCell.Y, SelectedCell.X, Minimum);
            }
        }

        private void NotifyModifierChanged() {
            if (pendingState != null) {
                RaiseSourceChanged(pendingState, this, ModifierMatrix);
            }
            HideTooltip(focusListener, this);
        }

        protected override void OnMouseUp(MouseEventArgs a) {
            // Ending a hover-scale drag raises the axis-changed event once, after all of its
            // steps.
            if (isHovered) {
                isHovered = false;
                RaiseEventHandler(axisChangedHandler, this, new EventArgs());
            }

            if (editMode && GetMouseButton(a) == MouseButtons.Left) {
                if (isDragging) {
                    TooltipAnchor = new Point(GetMouseX(a), GetMouseY(a));
                    SelectCells(dragOrigin, TooltipAnchor);
                    if (cache != null) {
                        InvokeCallback(cache, this, Selection);
                    }
                    isDragging = false;
                    InvalidateControl(this);
                } else if (isAnimating) {
                    TooltipAnchor = new Point(GetMouseX(a), GetMouseY(a));
                    // Applies the rest of the drag from dragOrigin to the release point, then
                    // reports the changed matrix.
                    ApplyDragDelta(dragOrigin, TooltipAnchor);
                    NotifyModifierChanged();
                    isAnimating = false;
                    InvalidateControl(this);
                }
            }

            // The event is raised after the state updates above, so handlers see the final
            // selection or values.
            RaiseMouseUp(this, a);
        }
    }
}

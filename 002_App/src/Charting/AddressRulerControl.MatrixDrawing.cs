/*
 * Plots a matrix as a flat series of points inside a ruler control and handles the control's
 * focus, paint, double-click and arrow-key events. DrawMatrix lays the cells out row by row along
 * the x axis and maps each value between Minimum and Maximum onto the plot height. When both
 * OriginalMatrix and ModifierMatrix are set, it also draws the original values as a second series
 * and colours each point by the sign of modifier minus original. All drawing objects come from
 * cachedGraphics, which PaintContent repositions after the matrix is painted.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using SlimDX;
using App.Graphing.Matrices;
using QuadRendering;
using Rendering5;
using Sprites;
using Geometry5;
using DragEditableViews;
using global::Selection;
using Mapping.Offsets;
using ColorSchemedViews;
using KeyedMapViews;
using Rendering.Contracts;
using Localization3;

namespace Charting
{
    public partial class AddressRulerControl : UserControl, DraggableControl, IRenderable, ControlEntry, Control2, IColorScheme, IZoomable, IAxisBound
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawMatrix(MatrixWrapper matrix)
        {
            // The difference matrix and the second series exist only when both matrices are
            // present; every later hasBoth branch depends on this.
            Boolean hasBoth = OriginalMatrix != null && ModifierMatrix != null;
            MatrixWrapper difference = null;
            if (hasBoth)
                difference = (MatrixWrapper)SubtractValues(ModifierMatrix, OriginalMatrix);

            Int32 plotHeight = GetControlHeight(this) - topMargin - bottomMargin;
            // Pixels per value unit, for example a 200 px plot height with Minimum 0 and Maximum
            // 10 gives 20.
            Double scale = plotHeight / (Maximum - Minimum);
            Int32 cellCount = GetElementSize(AxisX) * GetElementSize(AxisY);
            Int32 plotWidth = GetControlWidth(this) - leftMargin - rightMargin;
            // Each cell gets an equal horizontal slot, for example 3 by 4 axis elements over 600
            // px gives 50 px per cell; the count comes from the axis sizes, while the loops use
            // the matrix's own row and column counts.
            Single step = (Single)plotWidth / (Single)cellCount;

            VertexBatchRenderer plot = (VertexBatchRenderer)GetCurrentPlot(cachedGraphics);
            VertexBatchRenderer originalPlot = null;
            if (hasBoth)
                originalPlot = (VertexBatchRenderer)GetCurrentPlot(cachedGraphics);

            for (Int32 row = 0; row < GetMatrixRowCount(matrix); row++)
            {
                for (Int32 column = 0; column < GetMatrixColumns(matrix); column++)
                {
                    Single baseline = (Single)GetControlHeight(this) - (Single)bottomMargin;
                    // The index row times column count plus column numbers the cells row by row,
                    // so row 1, column 2 of a 4-column matrix sits at index 6, that is leftMargin
                    // plus 6 steps; y rises from the baseline by scale times (value minus
                    // Minimum), so value 5 sits 100 px above it with the numbers above.
                    PointF point = new PointF(leftMargin + step * (row * GetMatrixColumns(matrix) + column), baseline - (Single)(scale * (GetMatrixCell(matrix, row, column) - Minimum)));
                    PointF originalPoint = default(PointF);
                    if (hasBoth)
                        originalPoint = new PointF(leftMargin + step * (row * GetMatrixColumns(matrix) + column), baseline - (Single)(scale * (GetMatrixCell(OriginalMatrix, row, column) - Minimum)));

                    // Points start in the original colour and switch to the high or low modified
                    // colour when the difference is above or below zero; a zero difference keeps
                    // the original colour.
                    Color4 color = new Color4(GetOriginalColor(GetColorSource()));
                    if (hasBoth)
                    {
                        if (GetMatrixCell(difference, row, column) > 0d)
                            color = new Color4(GetHighModifiedColor(GetColorSource()));
                        else if (GetMatrixCell(difference, row, column) < 0d)
                            color = new Color4(GetLowModifiedColor(GetColorSource()));
                    }

                    // Cell (0,0) goes through AddPoint and every later cell through DrawPoint, so
                    // each series starts at the first cell.
                    if (row == 0 && column == 0)
                        AddPoint(plot, point, color);
                    else
                        DrawPoint(plot, point, color);

                    // The comparison series uses the same x as the modified point and always the
                    // original colour.
                    if (hasBoth)
                    {
                        if (row == 0 && column == 0)
                            AddPoint(originalPlot, originalPoint, new Color4(GetOriginalColor(GetColorSource())));
                        else
                            DrawPoint(originalPlot, originalPoint, new Color4(GetOriginalColor(GetColorSource())));
                    }

                    // In edit mode the marker grows when the control is active, and the states
                    // take priority in order: a cell in the current selection, then the focused
                    // selected cell, then the plain point colour.
                    if (editMode)
                    {
                        QuadRenderer marker = (QuadRenderer)GetSelectedPoint(cachedGraphics);
                        SetZoom(marker, GetActive() ? 6f : 3f);
                        // The selection is tested with the column as x and the row as y, matching
                        // SelectedCell and cursorPosition.
                        if (currentValue != null && ContainsPoint(currentValue, new Point(column, row)))
                        {
                            SetBackColor(marker, new Color4(GetSelectionPointsColor(GetColorSource())));
                            SetZoom(marker, GetActive() ? 7f : 4f);
                        }
                        else if (isEnabled && SelectedCell.X == column && SelectedCell.Y == row)
                        {
                            SetBackColor(marker, new Color4(GetFocusedPointColor(GetColorSource())));
                            SetZoom(marker, GetActive() ? 8f : 5f);
                        }
                        else
                        {
                            SetBackColor(marker, color);
                        }
                        ApplyColor(marker, new Color4(GetDefaultColor(GetColorSource())));
                        MovePoint(marker, point);

                        // While active, each point gets a value label in a 40 by 40 px box centred
                        // on it, drawn in the marker's back colour.
                        if (GetActive())
                        {
                            try
                            {
                                TextOverlay2 overlay = (TextOverlay2)LoadCachedValue(cachedGraphics);
                                SetTextPanelText(overlay, FormatText(StringTable.GetFormatName(1918), GetMatrixCell(matrix, row, column)));
                                ApplyTextPanelColor(overlay, GetBackColor(marker));
                                SetTextPanelBounds(overlay, new Rectangle((Int32)(point.X - 20f), (Int32)(point.Y - 20f), 40, 40));
                            }
                            catch (Exception ex)
                            {
                                // A failure is reported and the state is reset, but the loop still
                                // goes on to the next cell.
                                ShowMessageDialog(ex.ToString());
                                ResetState();
                            }
                        }
                    }
                    else
                    {
                        // Outside edit mode, markers are drawn at a fixed size of 2, in the point
                        // colour, only when the colour source reports a selection.
                        if (HasSelection(GetColorSource()))
                        {
                            QuadRenderer marker = (QuadRenderer)GetSelectedPoint(cachedGraphics);
                            SetZoom(marker, 2f);
                            SetBackColor(marker, color);
                            ApplyColor(marker, color);
                            MovePoint(marker, point);

                            if (hasBoth)
                            {
                                QuadRenderer originalMarker = (QuadRenderer)GetSelectedPoint(cachedGraphics);
                                SetZoom(originalMarker, 2f);
                                SetBackColor(originalMarker, new Color4(GetOriginalColor(GetColorSource())));
                                ApplyColor(originalMarker, new Color4(GetOriginalColor(GetColorSource())));
                                MovePoint(originalMarker, originalPoint);
                            }
                        }

                        // The cell under the cursor gets a vertical line at its x that spans the
                        // full control height.
                        if (cursorPosition.X == column && cursorPosition.Y == row)
                        {
                            GaugeBar gauge = (GaugeBar)GetSelection(cachedGraphics);
                            PointF lineStart = default(PointF);
                            PointF lineEnd = default(PointF);
                            lineStart.X = leftMargin + step * (row * GetMatrixColumns(matrix) + column);
                            lineEnd.X = leftMargin + step * (row * GetMatrixColumns(matrix) + column);
                            lineStart.Y = 0f;
                            lineEnd.Y = (Single)GetControlHeight(this);
                            StartDrag(gauge, lineStart);
                            UpdateDrag(gauge, lineEnd);
                            SetHighlight(gauge, new Color4(GetAxisTextColor(GetColorSource())));
                        }
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnLostFocus(EventArgs e)
        {
            // The tooltip is hidden only when a focus listener exists; the lost-focus event is
            // raised either way.
            if (focusListener != null)
                HideTooltip(focusListener, this);
            RaiseLostFocus(this, e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnGotFocus(EventArgs e)
        {
            RaiseGotFocus(this, e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnPaint(PaintEventArgs e)
        {
            // Painting is forwarded by passing the event arguments to the method held in
            // firstMethod.
            InvokeMethod(firstMethod, this, new Object[] { e });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [StartupMarker]
        public void PaintContent(PaintEventArgs e)
        {
            PaintMatrix();
            Reposition(cachedGraphics);
            if (IsFocused(this))
            {
                Rectangle bounds = GetClientBounds(this);
                // Shrinking by 2 px on each side keeps the focus frame inside the client area.
                bounds.Inflate(-2, -2);
                DrawFocusFrame(GetGraphics(e), bounds);
            }
            RaisePaint(this, e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnDoubleClick(EventArgs e)
        {
            // The map change is reported only when there is a highlight; the double-click event is
            // raised in every case.
            if (hasHighlight)
                NotifyMapChanged(binding, selectedItem);
            RaiseDoubleClick(this, e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override Boolean ProcessDialogKey(Keys keyData)
        {
            // Right and Left are raised as KeyDown first, and then every key, these included, goes
            // to the normal dialog-key handling, which supplies the return value.
            if (keyData == Keys.Right || keyData == Keys.Left)
                RaiseKeyDown(this, new KeyEventArgs(keyData));
            return ProcessDialogKeyInput(this, keyData);
        }
    }
}

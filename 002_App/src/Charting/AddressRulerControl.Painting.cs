/*
 * Exposes the control's matrices, axes, format adapter, selection and address offset as stored
 * properties, and paints the control. Painting draws the modifier matrix if one is set and
 * otherwise the original. When both exist it also computes their difference for tooltips. It then
 * redraws the target, grid, segments and matrix, adds a drag or read-only rectangle, and finishes
 * with labels, an edit-mode panel or cell tooltips depending on state. Setting Selection calls
 * Render, which invalidates the control so painting runs again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using App.Graphing.Matrices;
using DragEditableViews;
using global::Selection;
using Mapping.Offsets;
using App.Graphing.Selections;
using ColorSchemedViews;
using MapViewKeys;
using Items3;
using KeyedMapViews;
using App.Graphing.Formatting;
using GradientRendering;
namespace Charting
{
    public partial class AddressRulerControl : UserControl, DraggableControl, IRenderable, ControlEntry, global::Mapping.Offsets.Control2, ColorSchemedViews.IColorScheme, KeyedMapViews.IZoomable, global::Rendering.Contracts.IAxisBound
    {

        public MatrixWrapper ModifierMatrix
        {
            get
            {
                return (MatrixWrapper)modifierMatrixStore;
            }

            set
            {
                modifierMatrixStore = value;
            }
        }

        public Axis AxisX
        {
            get
            {
                return axisXStore;
            }

            set
            {
                axisXStore = value;
            }
        }

        public Axis AxisY
        {
            get
            {
                return axisYStore;
            }

            set
            {
                axisYStore = value;
            }
        }

        public DataFormatAdapter FormatAdapter
        {
            get
            {
                return formatAdapterStore;
            }

            set
            {
                formatAdapterStore = value;
            }
        }

        public PointCollection Selection
        {
            get
            {
                return (PointCollection)currentValue;
            }

            set
            {
                // The value is stored before Render is called, so the repaint it queues reads the
                // new selection.
                currentValue = value;
                Render();
            }
        }

        public ControlKey Type
        {
            get
            {
                return ControlKey.AddressRuler;
            }
        }

        public MatrixWrapper View
        {
            get
            {
                // Falls back to fallbackMatrix while no modifier matrix is set, so View returns
                // fallbackMatrix rather than null in that case.
                return (MatrixWrapper)(modifierMatrixStore != null ? modifierMatrixStore : fallbackMatrix);
            }
        }

        /// <summary>
        /// Renders this instance.
        /// </summary>
        public void Render()
        {
            // This only marks the control invalid; the actual drawing happens later in the paint
            // pass, not inside this call.
            InvalidateControl(this);
        }

        public int AddressOffset
        {
            get
            {
                return addressOffsetStore;
            }

            set
            {
                addressOffsetStore = value;
            }
        }

        private void PaintMatrix()
        {
            MatrixWrapper matrix;
            bool hasBothMatrices;
            MatrixWrapper difference;
            GradientQuadRenderer renderer;
            Sprites.TextOverlay2 overlay;

            // The modifier matrix takes priority; with neither matrix present the method returns
            // before touching the graphics target.
            if (ModifierMatrix != null)
            {
                matrix = ModifierMatrix;
            }
            else
            {
                if (OriginalMatrix == null)
                {
                    return;
                }

                matrix = OriginalMatrix;
            }

            // The difference is only meaningful when both matrices exist; otherwise it stays null
            // and the tooltip builders receive null.
            hasBothMatrices = ModifierMatrix != null && OriginalMatrix != null;
            difference = null;
            if (hasBothMatrices)
            {
                try
                {
                    difference = (MatrixWrapper)SubtractValues(ModifierMatrix, OriginalMatrix);
                }
                catch (IndexOutOfRangeException)
                {
                    // If subtraction throws IndexOutOfRangeException, a fresh matrix sized from
                    // the Y and X axes is used instead, so tooltips still get a matrix of the
                    // expected shape.
                    difference = new MatrixWrapper(GetElementSize(AxisY), GetElementSize(AxisX));
                }
            }

            RefreshTarget(cachedGraphics);
            RenderGrid();
            if (!EditMode)
            {
                DrawSegments();
            }

            DrawMatrix(matrix);

            // Both dragging and read-only mode draw the same rectangle from dragOrigin to
            // TooltipAnchor; only the fill color differs, taken from the color source while
            // dragging and light sky blue otherwise.
            if (isDragging || readOnlyMode)
            {
                renderer = (GradientQuadRenderer)GetProvidedValue(cachedGraphics);
                OffsetCanvasBy(renderer, new PointF(dragOrigin.X, dragOrigin.Y));
                ApplyCanvasPoint(renderer, new PointF(TooltipAnchor.X, TooltipAnchor.Y));
                if (isDragging)
                {
                    FillCanvasColor(renderer, new SlimDX.Color4(GetSelectionRectColor(GetColorSource())));
                }
                else
                {
                    FillCanvasColor(renderer, new SlimDX.Color4(GetLightSkyBlueColor()));
                }
            }

            if (isAnimating)
            {
                // While animating without a modifier matrix, pendingState is raised as a source
                // change and painting stops, skipping labels, panels and tooltips.
                if (ModifierMatrix == null)
                {
                    if (pendingState != null)
                    {
                        RaiseSourceChanged(pendingState, this, null);
                    }

                    return;
                }

                if (IsTooltipShownWhileEditing(GetColorSource()))
                {
                    RenderLabels();
                }
            }

            // Edit mode draws a fixed 150 by 30 red text panel at (1,1) and returns, so cell
            // tooltips and cell info are never drawn in this mode.
            if (editMode)
            {
                overlay = (Sprites.TextOverlay2)LoadCachedValue(cachedGraphics);
                SetTextPanelBounds(overlay, new Rectangle(1, 1, 150, 30));
                SetTextPanelText(overlay, Localization3.StringTable.GetFormatName(1448));
                ApplyTextPanelColor(overlay, new SlimDX.Color4(GetRedColor()));
                if (isEnabled)
                {
                    BuildComparisonTooltip(matrix, difference);
                }

                return;
            }

            if (IsCursorDataShown(GetColorSource()))
            {
                // The flag and possibly-null difference let the tooltip show the plain value when
                // only one matrix exists.
                BuildCellTooltip(matrix, hasBothMatrices, difference);
            }

            if (hasHighlight)
            {
                DrawCellInfo();
            }
        }
    }
}

/*
 * Draws the overlay text of an address ruler control: a tooltip label for one cell or a
 * multi-point value, plus the grid with column headers and a value scale. Both methods take their
 * drawing objects from cachedGraphics and their layout from the control's margins and size.
 * RenderLabels builds its text by chained concatenation of string-table formats, localized lookups
 * and matrix values, then places the label near TooltipAnchor. RenderGrid adds lines to a vertex
 * batcher and fills text panels for axis items and for values stepping from Maximum down to
 * Minimum.
 */
using System.Drawing;
using System.Runtime.CompilerServices;
using Indexing;
using Localization2;
using Localization3;
using SollaBex2;
using Items3;
using Shaders;
using SlimDX;
using Sprites;
using TextOverlay;
using Text.Rendering;

namespace Charting
{
    public partial class AddressRulerControl
    {
        /// <summary>
        /// Picks one of two label texts: a short summary when isEnabled is false and currentValue
        /// holds more than one point, otherwise a detail label for a single cell. When isEnabled is
        /// false and currentValue is null, the method returns without setting any text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RenderLabels()
        {
            OverlayLabel label;
            Point cell;
            int address;
            string text;
            double modified;
            double original;
            double change;
            int x;
            int y;
            bool selectionSummary;
            bool hideUnits;

            label = (OverlayLabel)GetDefaultValue(cachedGraphics);

            if (currentValue != null && GetSequenceNumber(currentValue) == 1)
                selectionSummary = false;
            else
                selectionSummary = !isEnabled;

            if (selectionSummary)
            {
                if (currentValue == null || GetSequenceNumber(currentValue) <= 1)
                    return;

                // The address is AddressOffset plus the row-major index scaled by GetCountValue.
                // For example, offset 4096, X=3, Y=2, axis size 16 and count 2 give 4096 +
                // (2*16+3)*2 = 4166.
                address = AddressOffset + (GetPoint(currentValue, 0).Y * GetElementSize(AxisX) + GetPoint(currentValue, 0).X) * GetCountValue(FormatAdapter);
                text = (string)ConcatThreeStrings(StringTable.GetFormatName(1820), FormatText(StringTable.GetFormatName(1854), address), GetNewLineText());
                text = (string)ConcatThreeStrings(text, StringTable.GetFormatName(1870), FormatNumber(currentScale, FormatAdapter));
                SetPlaceholderText(label, text);

                x = TooltipAnchor.X + 10;
                y = TooltipAnchor.Y;
                // The label starts 10 px right of the anchor, and PositionTooltip may move x and y
                // through the ref arguments before the label is placed.
                PositionTooltip(label, ref x, ref y, TooltipAnchor.X);
                PositionPlaceholder(label, new PointF(x, y));
                return;
            }

            // The first point of currentValue wins over SelectedCell, so a single-point value
            // overrides the user's selection.
            cell = currentValue != null ? GetPoint(currentValue, 0) : SelectedCell;
            address = AddressOffset + (cell.Y * GetElementSize(AxisX) + cell.X) * GetCountValue(FormatAdapter);

            text = (string)ConcatFourStrings(LookupByKey(GetDocumentLanguage(SollaBexLauncher.GetStoresByKind()[ResourceIndex.ViewerSettings] as ViewerSettings), LookupKey.Address), StringTable.GetFormatName(1746), FormatText(StringTable.GetFormatName(1754), address), GetNewLineText());
            text = (string)ConcatThreeStrings(text, LookupByKey(GetDocumentLanguage(SollaBexLauncher.GetStoresByKind()[ResourceIndex.ViewerSettings] as ViewerSettings), LookupKey.Value), StringTable.GetFormatName(1770));
            text = (string)ConcatTwoStrings(text, FormatNumber(GetMatrixCell(OriginalMatrix, cell.Y, cell.X), FormatAdapter));

            // Units are appended only when MapUnits is non-empty and differs from the string-table
            // entry it is compared against.
            if (MapUnits == null || GetStringLength(MapUnits) <= 0)
                hideUnits = true;
            else
                hideUnits = !IsStringDifferent(MapUnits, StringTable.GetFormatName(1778));

            if (!hideUnits)
                text = (string)ConcatFourStrings(text, StringTable.GetFormatName(1784), MapUnits, StringTable.GetFormatName(1792));
            text = (string)ConcatTwoStrings(text, GetNewLineText());

            text = (string)ConcatThreeStrings(text, LookupByKey(GetDocumentLanguage(SollaBexLauncher.GetStoresByKind()[ResourceIndex.ViewerSettings] as ViewerSettings), LookupKey.Current), StringTable.GetFormatName(1798));
            text = (string)ConcatThreeStrings(text, FormatNumber(currentScale, FormatAdapter), GetNewLineText());

            modified = GetMatrixCell(ModifierMatrix, cell.Y, cell.X);
            original = GetMatrixCell(OriginalMatrix, cell.Y, cell.X);
            // This is the percentage change from the original value, so modified 110 against
            // original 100 gives 10.
            change = (modified - original) / original * 100d;

            text = (string)ConcatThreeStrings(text, LookupByKey(GetDocumentLanguage(SollaBexLauncher.GetStoresByKind()[ResourceIndex.ViewerSettings] as ViewerSettings), LookupKey.Difference), StringTable.GetFormatName(1806));
            text = (string)ConcatThreeStrings(text, FormatDouble(change), StringTable.GetFormatName(1814));
            SetPlaceholderText(label, text);

            x = TooltipAnchor.X + 10;
            y = TooltipAnchor.Y;
            PositionTooltip(label, ref x, ref y, TooltipAnchor.X);
            PositionPlaceholder(label, new PointF(x, y));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RenderGrid()
        {
            // Columns follow AxisY unless it has exactly one element, in which case AxisX is used.
            Axis axis = GetElementSize(AxisY) != 1 ? AxisY : AxisX;
            int count = GetElementSize(axis);
            int width = GetControlWidth(this) - leftMargin - rightMargin;
            // For example, a usable width of 400 px with 16 items gives columns 25 px wide.
            float columnWidth = (float)width / (float)count;
            VertexBatcher batcher = (VertexBatcher)GetDataSource(cachedGraphics);

            // The loop draws count+1 vertical lines so that both outer edges are closed, but each
            // header label belongs to a gap between lines.
            for (int column = 0; column <= count; column++)
            {
                PointF top = new PointF(leftMargin + columnWidth * column, (float)topMargin);
                PointF bottom = new PointF(leftMargin + columnWidth * column, (float)(GetControlHeight(this) - bottomMargin));
                Color4 lineColor = new Color4(GetGridColor(GetColorSource()));
                DrawLine(batcher, top, bottom, lineColor);

                // The last line has no column to its right, so no header label is made for it.
                if (column >= count)
                    continue;

                TextOverlay2 overlay = (TextOverlay2)LoadCachedValue(cachedGraphics);
                SetTextPanelBounds(overlay, new Rectangle(leftMargin + (int)(columnWidth * column), topMargin - 15, (int)columnWidth, 15));
                SetTextPanelText(overlay, GetItemAt(axis, column));
                ApplyTextPanelColor(overlay, new Color4(GetAxisTextColor(GetColorSource())));
            }

            int height = GetControlHeight(this) - topMargin - bottomMargin;
            float rowHeight = height / 8f;
            // The value range is split into 8 bands and 9 lines. For example, Maximum 100 and
            // Minimum 20 give labels from 100 at the top, stepping down by 10, to 20 at the
            // bottom.
            double valueStep = (Maximum - Minimum) / 8d;

            for (int row = 0; row <= 8; row++)
            {
                PointF left = new PointF((float)leftMargin, topMargin + rowHeight * row);
                PointF right = new PointF((float)(GetControlWidth(this) - rightMargin), topMargin + rowHeight * row);
                Color4 lineColor = new Color4(GetGridColor(GetColorSource()));
                DrawLine(batcher, left, right, lineColor);

                TextOverlay2 overlay = (TextOverlay2)LoadCachedValue(cachedGraphics);
                // Each label sits in the left margin, 12 px tall and shifted up 7 px so that it
                // lies across its grid line.
                SetTextPanelBounds(overlay, new Rectangle(1, topMargin + (int)(rowHeight * row) - 7, leftMargin - 1, 12));
                ApplyTextPanelColor(overlay, new Color4(GetAxisTextColor(GetColorSource())));
                SetTextPanelText(overlay, FormatText(StringTable.GetFormatName(1898), Maximum - valueStep * row));
            }
        }
    }
}

/*
 * Builds and places the hover text overlays for the address ruler: one for the cell under the
 * cursor, one for the selected cell (SelectedCell) at TooltipAnchor, and one describing
 * selectedItem. Each method takes an overlay label from cachedGraphics via GetDefaultValue and
 * builds its text from localized labels looked up through the primary ViewerSettings. The first
 * two also use values formatted through FormatAdapter, then pass the label to PositionPlaceholder.
 * Both cell tooltips use PositionTooltip to keep the label inside the control.
 */
using System.Drawing;
using System.Windows.Forms;
using App.Graphing.Matrices;
using Indexing;
using Localization2;
using Localization3;
using SollaBex2;
using TextOverlay;
using Text.Rendering;

namespace Charting
{
	public partial class AddressRulerControl : UserControl, DragEditableViews.DraggableControl, global::Selection.IRenderable,
		global::ControlEntry, global::Mapping.Offsets.Control2, ColorSchemedViews.IColorScheme,
		KeyedMapViews.IZoomable, global::Rendering.Contracts.IAxisBound
	{
		private void BuildCellTooltip(MatrixWrapper matrix, bool showComparison, MatrixWrapper compareMatrix)
		{
			// Returns without building anything unless ArePointsDifferent reports that
			// cursorPosition differs from EmptyPoint.
			if (!ArePointsDifferent(cursorPosition, EmptyPoint))
			{
				return;
			}

			var label = (OverlayLabel)GetDefaultValue(cachedGraphics);
			// Row-major byte address with GetElementSize(AxisX) as the row stride, scaled by
			// GetCountValue(FormatAdapter). For example, offset 4096, row 2, stride 16, column 3
			// and a count of 2 give 4096 + (32 + 3) * 2 = 4166.
			int address = AddressOffset + (cursorPosition.Y * GetElementSize(AxisX) + cursorPosition.X) * GetCountValue(FormatAdapter);

			string addressText = (string)ConcatThreeStrings(
				LookupByKey(GetDocumentLanguage(SollaBexLauncher.GetResources()[ResourceIndex.Primary] as ViewerSettings), LookupKey.Address),
				StringTable.GetFormatName(1644),
				FormatText(StringTable.GetFormatName(1652), address));

			string valueText = (string)ConcatFourStrings(
				LookupByKey(GetDocumentLanguage(SollaBexLauncher.GetResources()[ResourceIndex.Primary] as ViewerSettings), LookupKey.Value),
				StringTable.GetFormatName(1668),
				FormatNumber(GetMatrixCell(matrix, cursorPosition.Y, cursorPosition.X), FormatAdapter),
				GetNewLineText());

			// The comparison and change lines appear only when comparison is requested and the
			// compared cell is nonzero.
			if (showComparison && GetMatrixCell(compareMatrix, cursorPosition.Y, cursorPosition.X) != 0d)
			{
				string[] parts = new string[5];
				parts[0] = valueText;
				parts[1] = (string)LookupByKey(GetDocumentLanguage(SollaBexLauncher.GetResources()[ResourceIndex.Primary] as ViewerSettings), LookupKey.CompareValue);
				parts[2] = StringTable.GetFormatName(1676);
				parts[3] = (string)FormatNumber(GetMatrixCell(compareMatrix, cursorPosition.Y, cursorPosition.X), FormatAdapter);
				parts[4] = (string)GetNewLineText();
				valueText = (string)ConcatStringArray(parts);

				double modified = GetMatrixCell(ModifierMatrix, cursorPosition.Y, cursorPosition.X);
				double original = GetMatrixCell(OriginalMatrix, cursorPosition.Y, cursorPosition.X);
				// Percentage change of ModifierMatrix against OriginalMatrix at this cell. For
				// example, modified 110 and original 100 give (110 - 100) / 100 * 100 = 10.
				double change = (modified - original) / original * 100d;

				valueText = (string)ConcatFourStrings(
					valueText,
					LookupByKey(GetDocumentLanguage(SollaBexLauncher.GetResources()[ResourceIndex.Primary] as ViewerSettings), LookupKey.Change),
					StringTable.GetFormatName(1684),
					FormatDouble(change));
			}

			SetPlaceholderText(label, ConcatThreeStrings(addressText, GetNewLineText(), valueText));

			// The label starts 10 pixels right of the cursor position and 35 pixels above the
			// control's bottom edge.
			int x = CalculateAddressAtCursor() + 10;
			int y = GetControlHeight(this) - 35;
			if (showComparison)
			{
				// Moves the label 30 pixels higher when comparison is on, to allow for the extra
				// lines.
				y -= 30;
			}

			PositionTooltip(label, ref x, ref y, CalculateAddressAtCursor());
			PositionPlaceholder(label, new PointF(x, y));
		}

		private void PositionTooltip(OverlayLabel label, ref int x, ref int y, int cursorX)
		{
			// Keeps the label's bottom at least 35 pixels above the control's bottom edge.
			if (y + GetPlaceholderSize(label).Height > GetControlHeight(this) - 35)
			{
				y = (int)(GetControlHeight(this) - GetPlaceholderSize(label).Height - 35f);
			}

			// If the label would run past the right edge, it flips to the left of the cursor
			// position, with a 10-pixel gap between its right edge and the cursor.
			if (x + GetPlaceholderSize(label).Width > GetControlWidth(this))
			{
				x = CalculateAddressAtCursor() - (int)GetPlaceholderSize(label).Width - 10;
			}
		}

		private void BuildComparisonTooltip(MatrixWrapper matrix, MatrixWrapper compareMatrix)
		{
			var label = (OverlayLabel)GetDefaultValue(cachedGraphics);

			string text = (string)ConcatThreeStrings(
				LookupByKey(GetDocumentLanguage(SollaBexLauncher.GetResources()[ResourceIndex.Primary] as ViewerSettings), LookupKey.Value),
				StringTable.GetFormatName(1692),
				FormatNumber(GetMatrixCell(matrix, SelectedCell.Y, SelectedCell.X), FormatAdapter));

			// Units are left out when MapUnits is null, empty, or not different from a fixed
			// string-table entry.
			bool hideUnits = MapUnits == null
				|| GetStringLength(MapUnits) <= 0
				|| !IsStringDifferent(MapUnits, StringTable.GetFormatName(1700));
			if (!hideUnits)
			{
				text = (string)ConcatFourStrings(text, StringTable.GetFormatName(1706), MapUnits, StringTable.GetFormatName(1712));
			}

			text = (string)ConcatTwoStrings(text, GetNewLineText());

			// Here the comparison lines depend only on the compared cell being nonzero, unlike the
			// cursor tooltip, which also needs its showComparison flag.
			if (GetMatrixCell(compareMatrix, SelectedCell.Y, SelectedCell.X) != 0d)
			{
				string[] parts = new string[5];
				parts[0] = text;
				parts[1] = (string)LookupByKey(GetDocumentLanguage(SollaBexLauncher.GetResources()[ResourceIndex.Primary] as ViewerSettings), LookupKey.CompareValue);
				parts[2] = StringTable.GetFormatName(1718);
				parts[3] = (string)FormatNumber(GetMatrixCell(compareMatrix, SelectedCell.Y, SelectedCell.X), FormatAdapter);
				parts[4] = (string)GetNewLineText();
				text = (string)ConcatStringArray(parts);

				double modified = GetMatrixCell(ModifierMatrix, SelectedCell.Y, SelectedCell.X);
				double original = GetMatrixCell(OriginalMatrix, SelectedCell.Y, SelectedCell.X);
				double change = (modified - original) / original * 100d;

				parts = new string[5];
				parts[0] = text;
				parts[1] = (string)LookupByKey(GetDocumentLanguage(SollaBexLauncher.GetResources()[ResourceIndex.Primary] as ViewerSettings), LookupKey.Change);
				parts[2] = StringTable.GetFormatName(1726);
				parts[3] = (string)FormatDouble(change);
				parts[4] = (string)GetNewLineText();
				text = (string)ConcatStringArray(parts);
			}

			// The CellHint text is always appended last, after the value and any comparison lines.
			text = (string)ConcatTwoStrings(text, LookupByKey(GetDocumentLanguage(SollaBexLauncher.GetResources()[ResourceIndex.Primary] as ViewerSettings), LookupKey.CellHint));
			SetPlaceholderText(label, text);

			// Anchored 10 pixels right of TooltipAnchor, with the same edge handling as the cursor
			// tooltip.
			int x = TooltipAnchor.X + 10;
			int y = TooltipAnchor.Y;
			PositionTooltip(label, ref x, ref y, TooltipAnchor.X);
			PositionPlaceholder(label, new PointF(x, y));
		}

		private void DrawCellInfo()
		{
			// The label is kept in the drawSurface field rather than a local variable.
			drawSurface = GetDefaultValue(cachedGraphics);

			object surface = drawSurface;
			string[] parts = new string[6];
			// The text is selectedItem's DisplayName, then its Tag between two string-table
			// pieces, then a line break and the ItemHint text.
			parts[0] = selectedItem.DisplayName;
			parts[1] = StringTable.GetFormatName(1734);
			parts[2] = selectedItem.Tag;
			parts[3] = StringTable.GetFormatName(1740);
			parts[4] = (string)GetNewLineText();
			parts[5] = (string)LookupByKey(GetDocumentLanguage(SollaBexLauncher.GetResources()[ResourceIndex.Primary] as ViewerSettings), LookupKey.ItemHint);
			SetPlaceholderText(surface, ConcatStringArray(parts));

			// Unlike the cell tooltips, this label is not moved back inside the control's edges.
			PositionPlaceholder(drawSurface, new PointF(TooltipAnchor.X + 10f, TooltipAnchor.Y));
		}
	}
}

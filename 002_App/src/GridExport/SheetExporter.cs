/*
 * Writes a grid as nested XML to a stream supplied by the caller, with one element per row and one
 * per cell, plus two wrapping elements when the FullDocument flag is set. ExportSheet walks every
 * row and column and sends each position through the virtual WriteCell, which calls the virtual
 * WriteCellContent, so a subclass can override either step. Cell images are saved as JPEG files
 * under the output path and cached by Image in a Hashtable, so each Image object is written to
 * disk once. Most static helpers cast their object arguments to a concrete type and make one call.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using App.Borders;
using App.Checking;
using CellAddressing;
using CellEvents;
using CellLayout;
using ColumnCollections;
using ColumnVisibility;
using Diagnostics2;
using ExportSettings;
using GraphicsStrokes;
using GridControls;
using Localization3;
using Controls.Views;
using PageCaching;
using Presentation.Views;
using RangeModel;
using Rendering;
using GraphicsScopes;
using Styles2;
using TableCells;
using TextAlignmentMapping;
using TriStateSettings;
using Views2;

namespace GridExport
{
	public partial class SheetExporter
	{
		/// <summary>
		/// Tested bitwise against single flags in ExportSheet and WriteCell. The constructor sets
		/// it to All first and then overwrites it with the caller's flags.
		/// </summary>
		protected ExportFlags Options;

		/// <summary>
		/// Read back as a Stream through OutputStream. ExportSheet flushes its writer but never
		/// closes it, so the stream stays open for the caller.
		/// </summary>
		protected object StreamSource;

		/// <summary>
		/// Directory that images are saved into. It is also the substring that GetImagePath
		/// replaces in every path it returns.
		/// </summary>
		protected object OutputPath;

		protected object Replacement;

		/// <summary>
		/// Maps each saved Image to its full file path, stored before any replacement is applied.
		/// </summary>
		protected object CellTable;

		/// <summary>
		/// OnCreated runs before the arguments are stored, so at that point Options is All and the
		/// stream, path and replacement fields are still null.
		/// </summary>
		public SheetExporter(ExportFlags flags, string outputPath, string replacement, Stream stream)
		{
			Initialize();
			Options = ExportFlags.All;
			CellTable = new Hashtable();
			OnCreated(this);
			Options = flags;
			StreamSource = stream;
			OutputPath = outputPath;
			Replacement = replacement;
		}

		public virtual ExportFlags Flags
		{
			get
			{
				return Options;
			}
			set
			{
				Options = value;
			}
		}

		/// <summary>
		/// The array is sized to the table's count. Its order follows Hashtable enumeration, which
		/// does not follow insertion order, and it holds the stored paths, not the replaced ones.
		/// </summary>
		public virtual string[] ValuesToArray
		{
			get
			{
				string[] array = new string[GetCount(CellTable)];
				CopyToArray(GetValues(CellTable), array, 0);
				return array;
			}
		}

		/// <summary>
		/// Only empties the cache and leaves saved files on disk. Afterwards the same Image is
		/// saved again under a new name.
		/// </summary>
		public virtual void Reset()
		{
			ClearTable(CellTable);
		}

		public virtual Stream OutputStream
		{
			get
			{
				return (Stream)StreamSource;
			}
		}

		/// <summary>
		/// On a cache miss, builds a file name from a fresh temporary file name plus a fixed
		/// suffix, saves the image as JPEG under OutputPath and caches that path. On a hit, it
		/// reuses the stored path. In both cases every occurrence of OutputPath is replaced: with
		/// OutputPath "out" and Replacement "web", a stored "out\tmpA1.tmp" plus suffix is returned
		/// as "web\tmpA1.tmp" plus suffix.
		/// </summary>
		public virtual string GetImagePath(Image image)
		{
			string text;
			if (!HasKey(CellTable, image))
			{
				text = (string)CombinePath(OutputPath, ConcatStrings(CreateTempFileName(), StringTable.GetFormatName(220518)));
				SaveImageFile(image, text, GetJpegFormat());
				AddEntry(CellTable, image, text);
			}
			else
			{
				text = (string)GetItem(CellTable, image);
			}
			text = (string)ReplaceText(text, OutputPath, Replacement);
			return text;
		}

		/// <summary>
		/// Rebuilding the colour from its ARGB parts drops any named-colour identity, so
		/// ColorTranslator gives hex such as "#FF0000" for Color.Red instead of a name. Alpha does
		/// not appear in the result.
		/// </summary>
		public static string ColorToHtml(Color color)
		{
			return (string)ToHtmlString(MakeColor(color.A, color.R, color.G, color.B));
		}

		/// <summary>
		/// Only a width above zero gives "width, separator, colour". Zero or negative widths give
		/// one fixed string. Width.ToString follows the current culture, so 1.5 may become "1,5".
		/// </summary>
		public static string FormatMetrics(StrokeStyle stroke)
		{
			string text;
			if (stroke.Width > 0f)
			{
				text = (string)ConcatThree(stroke.Width.ToString(), StringTable.GetFormatName(220530), ColorToText(stroke.Color));
			}
			else
			{
				text = StringTable.GetFormatName(220552);
			}
			return text;
		}

		/// <summary>
		/// Anything that is not a CellBorder, null included, gives an empty string. Otherwise five
		/// fixed fragments are interleaved with the four side strings in the order top, right,
		/// bottom, left.
		/// </summary>
		public static string BuildCellStyle(object border)
		{
			if (!(border is CellBorder))
			{
				return string.Empty;
			}
			CellBorder cellBorder = (CellBorder)border;
			string[] array = new string[9];
			array[0] = StringTable.GetFormatName(220564);
			array[1] = (string)FormatMetricsOf(cellBorder.TopSide);
			array[2] = StringTable.GetFormatName(220590);
			array[3] = (string)FormatMetricsOf(cellBorder.RightSide);
			array[4] = StringTable.GetFormatName(220622);
			array[5] = (string)FormatMetricsOf(cellBorder.BottomSide);
			array[6] = StringTable.GetFormatName(220656);
			array[7] = (string)FormatMetricsOf(cellBorder.LeftSide);
			array[8] = StringTable.GetFormatName(220686);
			return (string)JoinStrings(array);
		}

		/// <summary>
		/// The size attribute has to come first, because XmlWriter accepts attributes only straight
		/// after a start element, before any child element or text. Style elements open in the
		/// order bold, underline, italic and close in reverse, so they nest correctly.
		/// </summary>
		public static void WriteFontAttributes2(object writer, object text, object font)
		{
			if (font != null)
			{
				WriteAttribute(writer, StringTable.GetFormatName(220692), ConcatObjects(StringTable.GetFormatName(220706), GetFontSize(font), StringTable.GetFormatName(220730)));
				if (IsBold(font))
				{
					StartElement(writer, StringTable.GetFormatName(220738));
				}
				if (IsUnderline(font))
				{
					StartElement(writer, StringTable.GetFormatName(220744));
				}
				if (IsItalic(font))
				{
					StartElement(writer, StringTable.GetFormatName(220750));
				}
			}
			// Null, empty or whitespace-only text is replaced by a fixed raw string, so the
			// element is never left without content.
			if (text != null && GetLength(TrimText(text)) > 0)
			{
				WriteText(writer, text);
			}
			else
			{
				WriteRawText(writer, StringTable.GetFormatName(220756));
			}
			if (font == null)
			{
				return;
			}
			if (IsItalic(font))
			{
				EndElement(writer);
			}
			if (IsUnderline(font))
			{
				EndElement(writer);
			}
			if (IsBold(font))
			{
				EndElement(writer);
			}
		}

		/// <summary>
		/// The writer emits no XML declaration. Both the opening and the closing of the wrapping
		/// elements test the same FullDocument flag, so they stay balanced.
		/// </summary>
		public void ExportSheet(GridBase2 grid)
		{
			XmlTextWriter writer = new XmlTextWriter((Stream)GetOutputStream(this), (Encoding)GetUtf8Encoding());
			bool fullDocument = (GetFlags(this) & ExportFlags.FullDocument) == ExportFlags.FullDocument;
			if (fullDocument)
			{
				StartElement(writer, StringTable.GetFormatName(220772));
				StartElement(writer, StringTable.GetFormatName(220784));
			}
			StartElement(writer, StringTable.GetFormatName(220796));
			WriteAttribute(writer, StringTable.GetFormatName(220810), StringTable.GetFormatName(220836));
			WriteAttribute(writer, StringTable.GetFormatName(220842), StringTable.GetFormatName(220868));
			// The row and column counts are read again on every pass, and the checked increments
			// throw on overflow instead of wrapping.
			for (int row = 0; row < GetRowCount(GetRows(grid)); row = checked(row + 1))
			{
				StartElement(writer, StringTable.GetFormatName(220874));
				// Every position is passed on, including those covered by a merged range.
				// WriteCell decides which ones to skip.
				for (int column = 0; column < GetColumnCount(GetColumns(grid)); column = checked(column + 1))
				{
					GridCell cell = (GridCell)GetCell3(grid, row, column);
					GridPosition position = new GridPosition(row, column);
					CellReference reference = new CellReference(grid, position, cell);
					InvokeWriteCell(this, reference, writer);
				}
				EndElement(writer);
			}
			EndElement(writer);
			if ((GetFlags(this) & ExportFlags.FullDocument) == ExportFlags.FullDocument)
			{
				EndElement(writer);
				EndElement(writer);
			}
			FlushWriter(writer);
		}

		/// <summary>
		/// Covers three cases: a null Element writes a placeholder cell, a position that is not the
		/// start of its range writes nothing, and any other position writes a full cell element.
		/// </summary>
		protected virtual void WriteCell(CellReference reference, XmlTextWriter writer)
		{
			if (reference.Element == null)
			{
				StartElement(writer, StringTable.GetFormatName(220882));
				WriteRawText(writer, StringTable.GetFormatName(220890));
				// The empty cell's element is closed here too; left open, the next cell would nest
				// inside it and the row's end would close the wrong element.
				EndElement(writer);
				return;
			}
			TextRange range = GetCellRange(reference.Grid, reference.Position);
			// A merged cell is written only at its top-left. For a range spanning two columns from
			// (0,0), position (0,0) is written with spans 2 and 1, while (0,1) differs from the
			// start (0,0) and is skipped.
			if (AreDifferent(range.Start, reference.Position))
			{
				return;
			}
			StartElement(writer, StringTable.GetFormatName(220906));
			// Both span attributes are written as soon as either span exceeds 1.
			if (range.ColumnSpan > 1 || range.LineSpan > 1)
			{
				WriteAttribute(writer, StringTable.GetFormatName(220914), range.ColumnSpan.ToString());
				WriteAttribute(writer, StringTable.GetFormatName(220932), range.LineSpan.ToString());
			}
			// All attributes for label cells are written here, before any child content is added.
			if (GetView(reference.Element) is LabelElement)
			{
				LabelElement label = (LabelElement)GetView(reference.Element);
				if ((GetFlags(this) & ExportFlags.Background) == ExportFlags.Background)
				{
					WriteAttribute(writer, StringTable.GetFormatName(220950), ColorToText(GetBackColor(GetView(reference.Element))));
				}
				string style = (string)BuildStyleString(GetBorder(label));
				WriteAttribute(writer, StringTable.GetFormatName(220968), style);
				// The name of the horizontal alignment enum value is lowercased and written as the
				// attribute value.
				WriteAttribute(writer, StringTable.GetFormatName(220982), ToLowerText(ToHorizontalAlignment(GetTextAlignment(label)).ToString()));
				// The checks are chained, so at most one of the three attributes is written, and
				// none if no test matches.
				if (IsSpecialAlignment(GetTextAlignment(label)))
				{
					WriteAttribute(writer, StringTable.GetFormatName(220996), StringTable.GetFormatName(221012));
				}
				else if (IsDefaultAlignment(GetTextAlignment(label)))
				{
					WriteAttribute(writer, StringTable.GetFormatName(221028), StringTable.GetFormatName(221044));
				}
				else if (IsVerticalAlignment(GetTextAlignment(label)))
				{
					WriteAttribute(writer, StringTable.GetFormatName(221054), StringTable.GetFormatName(221070));
				}
			}
			// A null check Flag counts as unchecked, because GetValueOrDefault returns false.
			if (GetView(reference.Element) is ElementView)
			{
				ICheckable checkable = (ICheckable)GetService(GetModel(reference.Element), GetTypeOf(typeof(ICheckable).TypeHandle));
				Setting setting = GetFontInfo(checkable, reference);
				bool? isChecked = setting.Flag;
				if (isChecked.GetValueOrDefault())
				{
					WriteRawText(writer, StringTable.GetFormatName(221086));
				}
				else
				{
					WriteRawText(writer, StringTable.GetFormatName(221152));
				}
			}
			if (GetView(reference.Element) is LabelElement)
			{
				Image image = null;
				// The image provider is optional. Without one, no image element is written.
				CellImageProvider provider = (CellImageProvider)GetService(GetModel(reference.Element), GetTypeOf(typeof(CellImageProvider).TypeHandle));
				if (provider != null)
				{
					image = (Image)GetCellImage(provider, reference);
				}
				LabelElement label = (LabelElement)GetView(reference.Element);
				if (image != null)
				{
					// The image element goes before the text element, and GetImagePath saves the
					// file on first use.
					StartElement(writer, StringTable.GetFormatName(221202));
					WriteAttribute(writer, StringTable.GetFormatName(221212), ToLowerText(ToHorizontalAlignment(GetAlignment(label)).ToString()));
					WriteAttribute(writer, StringTable.GetFormatName(221226), SaveImageKey(this, image));
					EndElement(writer);
				}
				// Label content is wrapped in an inner element that carries the foreground colour.
				// Other views write their content straight into the cell element.
				StartElement(writer, StringTable.GetFormatName(221236));
				WriteAttribute(writer, StringTable.GetFormatName(221248), ColorToText(GetForeColor(label)));
				WriteCellContentOf(this, reference, writer);
				EndElement(writer);
			}
			else
			{
				WriteCellContentOf(this, reference, writer);
			}
			EndElement(writer);
		}

		/// <summary>
		/// Views other than ElementView show the reference's display text. ElementView shows the
		/// Label from its check state. Both use the view's drawing font for the grid.
		/// </summary>
		protected virtual void WriteCellContent(CellReference reference, XmlTextWriter writer)
		{
			if (!(GetView(reference.Element) is ElementView))
			{
				WriteFontAttributes(writer, reference.GetDisplayText(), GetDrawingFont2(GetView(reference.Element), reference.Grid));
				return;
			}
			ICheckable checkable = (ICheckable)GetService(GetModel(reference.Element), GetTypeOf(typeof(ICheckable).TypeHandle));
			Setting setting = GetFontInfo(checkable, reference);
			WriteFontAttributes(writer, setting.Label, GetDrawingFont2(GetView(reference.Element), reference.Grid));
		}

		internal static void Initialize()
		{
			Bootstrapper.Initialize();
		}

		internal static int GetCount(object a)
		{
			return ((Hashtable)a).Count;
		}

		internal static object GetValues(object a)
		{
			return ((Hashtable)a).Values;
		}

		internal static void CopyToArray(object a, object b, int c)
		{
			((ICollection)a).CopyTo((Array)b, c);
		}

		internal static void ClearTable(object a)
		{
			((Hashtable)a).Clear();
		}

		internal static bool HasKey(object a, object b)
		{
			return ((Hashtable)a).ContainsKey(b);
		}

		internal static object GetItem(object a, object b)
		{
			return ((Hashtable)a)[b];
		}

		/// <summary>
		/// Path.GetTempFileName creates an empty file in the temp directory, and only its name is
		/// kept here.
		/// </summary>
		internal static object CreateTempFileName()
		{
			return Path.GetFileName(Path.GetTempFileName());
		}

		internal static object ConcatStrings(object a, object b)
		{
			return string.Concat((string)a, (string)b);
		}

		internal static object CombinePath(object a, object b)
		{
			return Path.Combine((string)a, (string)b);
		}

		internal static object GetJpegFormat()
		{
			return ImageFormat.Jpeg;
		}

		internal static void SaveImageFile(object a, object b, object c)
		{
			((Image)a).Save((string)b, (ImageFormat)c);
		}

		/// <summary>
		/// Hashtable.Add throws on a duplicate key, which is why GetImagePath calls HasKey first.
		/// </summary>
		internal static void AddEntry(object a, object b, object c)
		{
			((Hashtable)a).Add(b, c);
		}

		internal static object ReplaceText(object a, object b, object c)
		{
			return ((string)a).Replace((string)b, (string)c);
		}

		internal static Color MakeColor(int a, int b, int c, int d)
		{
			return Color.FromArgb(a, b, c, d);
		}

		internal static object ToHtmlString(Color a)
		{
			return ColorTranslator.ToHtml(a);
		}

		internal static object ColorToText(Color a)
		{
			return ColorToHtml(a);
		}

		internal static object ConcatThree(object a, object b, object c)
		{
			return string.Concat((string)a, (string)b, (string)c);
		}

		internal static object FormatMetricsOf(StrokeStyle a)
		{
			return FormatMetrics(a);
		}

		internal static object JoinStrings(object a)
		{
			// string.Concat treats null entries in the array as empty.
			return string.Concat((string[])a);
		}

		internal static float GetFontSize(object a)
		{
			return ((Font)a).SizeInPoints;
		}

		internal static object ConcatObjects(object a, object b, object c)
		{
			// The float size is turned into text by object concatenation, which follows the
			// current culture.
			return string.Concat(a, b, c);
		}

		internal static void WriteAttribute(object a, object b, object c)
		{
			((XmlWriter)a).WriteAttributeString((string)b, (string)c);
		}

		internal static bool IsBold(object a)
		{
			return ((Font)a).Bold;
		}

		internal static void StartElement(object a, object b)
		{
			((XmlWriter)a).WriteStartElement((string)b);
		}

		internal static bool IsUnderline(object a)
		{
			return ((Font)a).Underline;
		}

		internal static bool IsItalic(object a)
		{
			return ((Font)a).Italic;
		}

		internal static object TrimText(object a)
		{
			return ((string)a).Trim();
		}

		internal static int GetLength(object a)
		{
			return ((string)a).Length;
		}

		/// <summary>
		/// WriteRaw writes the string unescaped, unlike WriteText below, which escapes markup
		/// characters.
		/// </summary>
		internal static void WriteRawText(object a, object b)
		{
			((XmlWriter)a).WriteRaw((string)b);
		}

		internal static void WriteText(object a, object b)
		{
			((XmlWriter)a).WriteString((string)b);
		}

		internal static void EndElement(object a)
		{
			((XmlWriter)a).WriteEndElement();
		}

		internal static object GetOutputStream(object a)
		{
			return ((SheetExporter)a).OutputStream;
		}

		internal static object GetUtf8Encoding()
		{
			return Encoding.UTF8;
		}

		internal static ExportFlags GetFlags(object a)
		{
			return ((SheetExporter)a).Flags;
		}

		internal static object GetCell3(object a, int b, int c)
		{
			return ((GridBase2)a).GetCell(b, c);
		}

		internal static void InvokeWriteCell(object a, CellReference b, object c)
		{
			((SheetExporter)a).WriteCell(b, (XmlTextWriter)c);
		}

		internal static object GetColumns(object a)
		{
			return ((GridBase2)a).Columns;
		}

		internal static int GetColumnCount(object a)
		{
			return ((ColumnLayoutBase)a).Count;
		}

		internal static object GetRows(object a)
		{
			return ((GridBase2)a).Rows;
		}

		internal static int GetRowCount(object a)
		{
			return ((GridRowModel)a).Count;
		}

		internal static void FlushWriter(object a)
		{
			((XmlWriter)a).Flush();
		}

		internal static TextRange GetCellRange(object a, GridPosition b)
		{
			return ((GridBase2)a).PositionToCellRange(b);
		}

		internal static bool AreDifferent(GridPosition a, GridPosition b)
		{
			// Uses GridPosition's own inequality operator.
			return a != b;
		}

		internal static object GetView(object a)
		{
			return ((GridCell)a).View;
		}

		internal static Color GetBackColor(object a)
		{
			return ((ViewElement)a).BackColor;
		}

		internal static object GetBorder(object a)
		{
			return ((TableCell)a).Border;
		}

		internal static object BuildStyleString(object a)
		{
			return BuildCellStyle(a);
		}

		internal static CellAlignment GetTextAlignment(object a)
		{
			return ((TableCell)a).TextAlignment;
		}

		internal static HorizontalAlignment ToHorizontalAlignment(CellAlignment a)
		{
			return AlignmentConverter.ToHorizontalAlignment(a);
		}

		internal static object ToLowerText(object a)
		{
			return ((string)a).ToLower();
		}

		internal static bool IsSpecialAlignment(CellAlignment a)
		{
			return GraphicsHelpers.IsWideEdge(a);
		}

		internal static bool IsDefaultAlignment(CellAlignment a)
		{
			return GraphicsHelpers.IsNarrowEdge(a);
		}

		internal static bool IsVerticalAlignment(CellAlignment a)
		{
			return GraphicsHelpers.IsMidEdge(a);
		}

		internal static object GetModel(object a)
		{
			return ((GridCell)a).Model;
		}

		internal static Type GetTypeOf(RuntimeTypeHandle a)
		{
			return Type.GetTypeFromHandle(a);
		}

		/// <summary>
		/// Looks up a service by its type through the cell model's FindPage. The result is cast by
		/// the caller.
		/// </summary>
		internal static object GetService(object a, Type b)
		{
			return ((PageCache)a).FindPage(b);
		}

		internal static Setting GetFontInfo(object a, CellReference b)
		{
			return ((ICheckable)a).GetCheckState(b);
		}

		internal static object GetCellImage(object a, CellReference b)
		{
			return ((CellImageProvider)a).GetImage(b);
		}

		internal static CellAlignment GetAlignment(object a)
		{
			return ((TableCell)a).GetAlignment();
		}

		internal static object SaveImageKey(object a, object b)
		{
			return ((SheetExporter)a).GetImagePath((Image)b);
		}

		internal static Color GetForeColor(object a)
		{
			return ((TableCell)a).ForeColor;
		}

		internal static void WriteCellContentOf(object a, CellReference b, object c)
		{
			((SheetExporter)a).WriteCellContent(b, (XmlTextWriter)c);
		}

		internal static object GetDrawingFont2(object a, object b)
		{
			return ((ViewElement)a).GetDrawingFont((GridBase2)b);
		}

		internal static void WriteFontAttributes(object a, object b, object c)
		{
			WriteFontAttributes2(a, b, c);
		}
	}
}

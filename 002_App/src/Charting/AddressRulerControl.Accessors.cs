/*
 * Gives the rest of AddressRulerControl a set of static one-line helpers. Each takes its target as
 * object, casts it to a concrete type, then reads a property, sets a property, raises a delegate
 * or calls a single method. No helper keeps state or calls another, so they can be used in any
 * order, and each affects only the object passed in. Every argument is cast before use. A wrong
 * type throws InvalidCastException, and a null target that is then dereferenced throws
 * NullReferenceException. Strings travel as object and are cast back to string where they are
 * used.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using App.Addressing;
using App.Graphing.Addressing;
using App.Graphing.Data;
using App.Graphing.Formatting;
using App.Graphing.Matrices;
using App.Graphing.Selections;
using App.Grid5;
using Contexts;
using Core2;
using DeviceMessages;
using GradientRendering;
using Items;
using Localization2;
using Utilities;
using Items3;
using DragEditableViews;
using global::Selection;
using Mapping.Offsets;
using ColorSchemedViews;
using KeyedMapViews;
using Rendering.Contracts;
using Text.Rendering;
using Ui.EditEvents;

namespace Charting
{
    public partial class AddressRulerControl : UserControl, DraggableControl, IRenderable, ControlEntry, Control2, IColorScheme, IZoomable, IAxisBound
    {
        /// <summary>
        /// Casting b to string lets null through, so the item's Name becomes null instead of
        /// raising an error.
        /// </summary>
        internal static void SetItemName(object a, object b) => ((ToolStripItem)a).Name = (string)b;
        internal static void SetItemShortcutKeys(object a, Keys b) => ((ToolStripMenuItem)a).ShortcutKeys = b;
        internal static void SetItemSize(object a, Size b) => ((ToolStripItem)a).Size = b;
        internal static void SetItemText(object a, object b) => ((ToolStripItem)a).Text = (string)b;
        internal static Color GetLightGrayColor() => Color.LightGray;
        internal static void SetItemForeColor(object a, Color b) => ((ToolStripItem)a).ForeColor = b;
        /// <summary>
        /// Adds to the existing subscribers rather than replacing them, so passing the same
        /// delegate twice makes each click run it twice.
        /// </summary>
        internal static void AddItemClickHandler(object a, object b) => ((ToolStripItem)a).Click += (EventHandler)b;
        internal static void SetItemEnabled(object a, bool b) => ((ToolStripItem)a).Enabled = b;
        /// <summary>
        /// With b true, ResumeLayout also performs any layout left pending since SuspendLayout;
        /// with false it only lifts the suspension. The next helper does the same work under a
        /// second name.
        /// </summary>
        internal static void ResumeControlLayout(object a, bool b) => ((Control)a).ResumeLayout(b);
        internal static void ResumeHostLayout(object a, bool b) => ((Control)a).ResumeLayout(b);
        internal static int GetElementSize(object a) => ((Axis)a).Size;
        /// <summary>
        /// Returns the adapter's NumBytes, the byte count of the data format, not a count of
        /// elements.
        /// </summary>
        internal static int GetCountValue(object a) => ((DataFormatAdapter)a).NumBytes;
        internal static void SetMemoryAddress(object a, int b) => ((AddressEventArgs)a).Address = b;
        /// <summary>
        /// Readiness here is whatever Axis.CanSerialize reports.
        /// </summary>
        internal static bool IsElementReady(object a) => ((Axis)a).CanSerialize();
        internal static void SetBlockAddress(object a, int b) => ((DeviceRecord)a).Address = b;
        /// <summary>
        /// Invoking a null EventHandler throws NullReferenceException, so callers must check for
        /// subscribers first; c must be an EventArgs or null.
        /// </summary>
        internal static void RaiseEventHandler(object a, object b, object c) => ((EventHandler)a).Invoke(b, (EventArgs)c);
        /// <summary>
        /// Relies on MatrixWrapper's own subtraction operator and hands the result back as object.
        /// </summary>
        internal static object SubtractValues(object a, object b) => (MatrixWrapper)a - (MatrixWrapper)b;
        /// <summary>
        /// Only calls ClearQueue on the render host; nothing is redrawn here.
        /// </summary>
        internal static void RefreshTarget(object a) => ((RenderHost)a).ClearQueue();
        /// <summary>
        /// This and the other TextRenderer helpers each call a different Create method on the
        /// renderer and return the new handle as object.
        /// </summary>
        internal static object GetProvidedValue(object a) => ((DirectXText.TextRenderer)a).CreateEffectHandle();
        /// <summary>
        /// Sets TopLeft, and ApplyCanvasPoint sets BottomRight, so together the two points define
        /// the gradient quad's rectangle.
        /// </summary>
        internal static void OffsetCanvasBy(object a, PointF b) => ((GradientQuadRenderer)a).TopLeft = b;
        internal static void ApplyCanvasPoint(object a, PointF b) => ((GradientQuadRenderer)a).BottomRight = b;
        internal static Color GetSelectionRectColor(object a) => ((GridColorScheme)a).SelectionRectColor;
        internal static void FillCanvasColor(object a, Color4 b) => ((GradientQuadRenderer)a).Color = b;
        internal static Color GetLightSkyBlueColor() => Color.LightSkyBlue;
        /// <summary>
        /// c is cast to MatrixWrapper before the drag-edit delegate is invoked, so it must be a
        /// MatrixWrapper or null.
        /// </summary>
        internal static void RaiseSourceChanged(object a, object b, object c) => ((DragEditHandler)a).Invoke(b, (MatrixWrapper)c);
        internal static bool IsTooltipShownWhileEditing(object a) => ((GridColorScheme)a).ShowTooltipWhileEdit;
        internal static bool IsCursorDataShown(object a) => ((GridColorScheme)a).ShowCursorData;
        internal static object LoadCachedValue(object a) => ((DirectXText.TextRenderer)a).CreateSpriteHandle();
        /// <summary>
        /// Forwards the rectangle to SetBounds unchanged, so any clipping or scaling is up to the
        /// overlay.
        /// </summary>
        internal static void SetTextPanelBounds(object a, Rectangle b) => ((Sprites.TextOverlay2)a).SetBounds(b);
        internal static void SetTextPanelText(object a, object b) => ((Sprites.TextOverlay2)a).Text = (string)b;
        internal static Color GetRedColor() => Color.Red;
        internal static void ApplyTextPanelColor(object a, Color4 b) => ((Sprites.TextOverlay2)a).SetColor(b);
        /// <summary>
        /// The count helpers here and below read a collection or control value as it is at the
        /// moment of the call.
        /// </summary>
        internal static int GetItemListCount(object a) => ((List<PageNavigator>)a).Count;
        internal static int GetControlWidth(object a) => ((Control)a).Width;
        internal static int GetMatrixColumns(object a) => ((MatrixWrapper)a).Columns;
        internal static int GetMatrixRowCount(object a) => ((MatrixWrapper)a).GetRowCount();
        internal static int GetEntryListCount(object a) => ((List<TreeNodeInfo>)a).Count;
        internal static object ReadCurrentValue(object a) => ((DirectXText.TextRenderer)a).CreateMeshHandle();
        internal static void MoveLabelTo(object a, PointF b) => ((Direct3DOverlay.TextOverlay2)a).SetLocation(b);
        internal static int GetControlHeight(object a) => ((Control)a).Height;
        internal static void ResizeLabelTo(object a, PointF b) => ((Direct3DOverlay.TextOverlay2)a).SetAnchor(b);
        internal static Color ComputeMapColor(object a) => ((GridColorScheme)a).GetPanelColor();
        internal static void SetLabelForeColor(object a, Color4 b) => ((Direct3DOverlay.TextOverlay2)a).ForeColor = b;
        internal static bool IsNodeSystem(object a) => ((DataRecord)a).System;
        internal static Color GetDetectedBackgroundPrimary(object a) => ((GridColorScheme)a).DetectedMapBackground1;
        internal static void ApplyLabelColor(object a, Color4 b) => ((Direct3DOverlay.TextOverlay2)a).SetBorderColor(b);
        internal static object GetItemValue(object a) => ((PageNavigator)a).Context;
        /// <summary>
        /// Arguments are alpha, red, green, blue in that order, each 0 to 255. For example, (128,
        /// 255, 0, 0) is half-transparent red; a value outside that range throws ArgumentException.
        /// </summary>
        internal static Color MakeArgbColor(int a, int b, int c, int d) => Color.FromArgb(a, b, c, d);
        internal static void TintLabel(object a, Color4 b) => ((Direct3DOverlay.TextOverlay2)a).SetShadowColor(b);
        internal static Color GetDetectedBackgroundSecondary(object a) => ((GridColorScheme)a).DetectedMapBackground2;
        internal static Color GetMapBackgroundColor(object a) => ((GridColorScheme)a).GetDeletedColor();
        internal static Color GetMapForegroundColor(object a) => ((GridColorScheme)a).GetChangedColor();
        /// <summary>
        /// String inequality compares by value and accepts nulls: two nulls are equal, and null
        /// differs from "".
        /// </summary>
        internal static bool IsStringDifferent(object a, object b) => (string)a != (string)b;
        internal static object GetNodeParent(object a) => ((DataRecord)a).Parent;
        internal static object GetNamedName(object a) => ((NodeCollection)a).Name;
        /// <summary>
        /// The + operator treats null strings as empty, so ("a", null, "b") yields "ab".
        /// </summary>
        internal static object ConcatThreeStrings(object a, object b, object c) => (string)a + (string)b + (string)c;
        internal static object GetNewLineText() => Environment.NewLine;
        /// <summary>
        /// A null array throws ArgumentNullException, while null elements inside it are treated as
        /// empty.
        /// </summary>
        internal static object ConcatStringArray(object a) => string.Concat((string[])a);
        internal static void SetLabelText(object a, object b) => ((Direct3DOverlay.TextOverlay2)a).Text = (string)b;
        /// <summary>
        /// StartsWith and EndsWith with no comparison argument use culture-sensitive matching; a
        /// null b throws ArgumentNullException.
        /// </summary>
        internal static bool TextStartsWith(object a, object b) => ((string)a).StartsWith((string)b);
        internal static bool TextEndsWith(object a, object b) => ((string)a).EndsWith((string)b);
        internal static object GetLabelText(object a) => ((Direct3DOverlay.TextOverlay2)a).Text;
        internal static int GetNodeAddress(object a) => ((DataRecord)a).Address;
        /// <summary>
        /// b fills the {0} placeholder in a. For example, ("0x{0}", "1F") gives "0x1F"; a null
        /// format string throws ArgumentNullException.
        /// </summary>
        internal static object FormatText(object a, object b) => string.Format((string)a, b);
        internal static object GetItemLabel(object a) => ((PageNavigator)a).Page;
        internal static int GetBlockAddress(object a) => ((DeviceRecord)a).Address;
        internal static int GetBlockSize(object a) => ((DeviceRecord)a).Size;
        internal static object GetBlockData(object a) => ((DeviceRecord)a).GetFormat();
        internal static Color GetMapTintColor(object a) => ((GridColorScheme)a).GetAddedColor();
        internal static object GetItemDetail(object a) => ((PageNavigator)a).PendingPage;
        internal static Color GetMapHighlightColor(object a) => ((GridColorScheme)a).GetHoverColor();
        internal static PointF GetLabelLocation(object a) => ((Direct3DOverlay.TextOverlay2)a).GetLocation();
        internal static object GetNodeData(object a) => ((DataRecord)a).GetFormatCode();
        /// <summary>
        /// string.Concat(object, object) uses each argument's ToString and treats null as empty, so
        /// (null, 5) gives "5".
        /// </summary>
        internal static object ConcatObjects(object a, object b) => string.Concat(a, b);
        /// <summary>
        /// Despite the name, this passes b to SetBlendEnabled; the next two helpers likewise
        /// forward to SetSegmentCount and SetDirty.
        /// </summary>
        internal static void SetLabelVisibleFlag(object a, bool b) => ((Direct3DOverlay.TextOverlay2)a).SetBlendEnabled(b);
        internal static void SetLabelIndex(object a, int b) => ((Direct3DOverlay.TextOverlay2)a).SetSegmentCount(b);
        internal static void SetLabelAutoSize(object a, bool b) => ((Direct3DOverlay.TextOverlay2)a).SetDirty(b);
        /// <summary>
        /// Shows a modal box with only an OK button and blocks until the user closes it.
        /// </summary>
        internal static DialogResult ShowMessageDialog(object a) => MessageBox.Show((string)a);
        internal static object ReadSavedValue(object a) => ((DirectXText.TextRenderer)a).CreateModelHandle();
        internal static void SetSpriteText(object a, object b) => ((Models2.OverlayLabel)a).Text = (string)b;
        internal static void AssignSpriteTexture(object a, object b) => ((Models2.OverlayLabel)a).SetTexture((Texture)b);
        internal static void PlaceSpriteAt(object a, PointF b) => ((Models2.OverlayLabel)a).SetPosition(b);
        /// <summary>
        /// Forwards the point to UpdateHover; PlaceSpriteAt is the helper that sets the sprite's
        /// position.
        /// </summary>
        internal static void MoveSpriteTo(object a, Point b) => ((Models2.OverlayLabel)a).UpdateHover(b);
        /// <summary>
        /// Point inequality compares X and Y by value, so two points with the same coordinates
        /// count as equal.
        /// </summary>
        internal static bool ArePointsDifferent(Point a, Point b) => a != b;
        internal static object GetDefaultValue(object a) => ((DirectXText.TextRenderer)a).CreateLineHandle();
        internal static object GetDocumentLanguage(object a) => ((ViewerSettings)a).Language;
        internal static object LookupByKey(object a, LookupKey b) => ((LanguageInfo)a).GetHintMessage(b);
        /// <summary>
        /// Passes b and c to the MatrixWrapper indexer in that order and returns the cell as a
        /// double.
        /// </summary>
        internal static double GetMatrixCell(object a, int b, int c) => ((MatrixWrapper)a)[b, c];
        /// <summary>
        /// Number formatting is delegated to ObjectExtensions.FormatValues with b as its second
        /// argument.
        /// </summary>
        internal static object FormatNumber(double a, object b) => ObjectExtensions.FormatValues(a, b);
        /// <summary>
        /// Joins four strings left to right, treating nulls as empty, and returns the result as
        /// object.
        /// </summary>
        internal static object ConcatFourStrings(object a, object b, object c, object d) => (object)((string)a + (string)b + (string)c + (string)d);
        internal static object FormatDouble(double a) => ObjectExtensions.FormatDouble(a);
        internal static void SetPlaceholderText(object a, object b) => ((TextOverlay.OverlayLabel)a).Text = (string)b;
        internal static void PositionPlaceholder(object a, PointF b) => ((TextOverlay.OverlayLabel)a).SetLocation(b);
        /// <summary>
        /// Returns the label's size as the label itself reports it through GetSize.
        /// </summary>
        internal static SizeF GetPlaceholderSize(object a) => ((TextOverlay.OverlayLabel)a).GetSize();
        internal static int GetStringLength(object a) => ((string)a).Length;
        internal static object ConcatTwoStrings(object a, object b) => ((string)a + (string)b);
        /// <summary>
        /// Counts through PointCollection's Count() method rather than a stored property.
        /// </summary>
        internal static int GetSequenceNumber(object a) => ((PointCollection)a).Count();
    }
}

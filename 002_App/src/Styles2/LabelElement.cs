/*
 * A table cell that draws a label from two child elements, a text element and an image element.
 * PrepareView runs the base preparation, then pushes wrap, trimming, alignment, font, colour and
 * display text onto the text element, then places the image element and fills it from a provider
 * found through the grid element's model. GetElements hands both elements on for layout, image
 * first. Both fields are typed object and are reached through static one-line helpers that cast
 * them, so each stored value must really be of the type its helper expects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Styles2
{
    [Serializable]
    public partial class LabelElement : TableCells.TableCell
    {
        /// <summary>
        /// Shared default instance, built by the static constructor once the bootstrapper has been
        /// initialized.
        /// </summary>
        public static readonly object Instance;
        /// <summary>
        /// Holds the text element. The Cell getter casts it to TextCell, and the default
        /// constructor puts a FormattedTextControl here.
        /// </summary>
        private object cell;
        /// <summary>
        /// Holds the image element. The Image getter casts it to ILayoutItem, and the default
        /// constructor puts a PictureElement here.
        /// </summary>
        private object imageItem;

        /// <summary>
        /// Goes through the copy constructor, so the clone gets its own copies of any element that
        /// is a CellValue.
        /// </summary>
        public override object Clone()
        {
            return new LabelElement(this);
        }

        /// <summary>
        /// Yields the image before the text and skips a null element, so a cell with both elements
        /// null yields nothing. Each element is cast to CellValue, which throws if it is not one.
        /// </summary>
        protected override IEnumerable<global::Drawing.Anchoring.CellValue> GetElements()
        {
            if (GetImageOf(this) != null)
            {
                yield return (global::Drawing.Anchoring.CellValue)GetImageOf(this);
            }
            if (GetCellOf(this) != null)
            {
                yield return (global::Drawing.Anchoring.CellValue)GetCellOf(this);
            }
        }

        /// <summary>
        /// The text layout is applied before the image is loaded, and both run after the base
        /// preparation.
        /// </summary>
        protected override void PrepareView(CellEvents.CellReference context)
        {
            base.PrepareView(context);
            LabelElement.ApplyTextLayoutOf(this, context);
            LabelElement.LoadImageOf(this, context);
        }

        public global::Styling.Text.TextCell Cell
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (global::Styling.Text.TextCell)cell;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                cell = value;
            }
        }

        /// <summary>
        /// Picks a branch by the runtime type of Cell. For a TextDrawing, the flags are rebuilt
        /// from NoPrefix and then ORed with the other options. For example, WordWrap on with
        /// EllipsisWord gives NoPrefix, WordBreak, WordEllipsis and the alignment flags. For a
        /// FormattedTextControl, its StringFormat is written instead. A cell of neither type gets
        /// only the font, colour and text.
        /// </summary>
        protected virtual void ApplyTextLayout(CellEvents.CellReference a)
        {
            global::TextDrawing2.TextDrawing b = null;
            TextControls.Styled.FormattedTextControl c = null;

            if (Cell is global::TextDrawing2.TextDrawing)
            {
                b = (global::TextDrawing2.TextDrawing)Cell;
                // Setting NoPrefix on its own first replaces the flags from an earlier pass, so
                // the ORs below do not pile up across calls.
                LabelElement.SetTextFormatFlags(b, TextFormatFlags.NoPrefix);

                if (WordWrap)
                {
                    LabelElement.SetTextFormatFlags(b, LabelElement.GetTextFormatFlags(b) | TextFormatFlags.WordBreak);
                }

                if (GetFormat() == TrimMode.CellFormat.EllipsisCharacter)
                {
                    LabelElement.SetTextFormatFlags(b, LabelElement.GetTextFormatFlags(b) | TextFormatFlags.EndEllipsis);
                }
                else if (GetFormat() == TrimMode.CellFormat.EllipsisWord)
                {
                    LabelElement.SetTextFormatFlags(b, LabelElement.GetTextFormatFlags(b) | TextFormatFlags.WordEllipsis);
                }

                // The alignment is turned into TextFormatFlags by the mapping helper and added
                // last.
                LabelElement.SetTextFormatFlags(b, LabelElement.GetTextFormatFlags(b) | LabelElement.ToTextFormatFlags(TextAlignment));
            }
            else if (Cell is TextControls.Styled.FormattedTextControl)
            {
                c = (TextControls.Styled.FormattedTextControl)Cell;

                if (WordWrap)
                {
                    // Zero clears every StringFormatFlags value, including NoWrap, so the text can
                    // wrap.
                    LabelElement.SetFormatFlags(LabelElement.GetStringFormat(c), 0);
                }
                else
                {
                    LabelElement.SetFormatFlags(LabelElement.GetStringFormat(c), StringFormatFlags.NoWrap);
                }

                if (GetFormat() == TrimMode.CellFormat.EllipsisCharacter)
                {
                    LabelElement.SetTrimming(LabelElement.GetStringFormat(c), StringTrimming.EllipsisCharacter);
                }
                else if (GetFormat() == TrimMode.CellFormat.EllipsisWord)
                {
                    LabelElement.SetTrimming(LabelElement.GetStringFormat(c), StringTrimming.EllipsisWord);
                }
                else
                {
                    // Trimming is set to None explicitly, so an element reused from an earlier
                    // pass does not keep its old ellipsis.
                    LabelElement.SetTrimming(LabelElement.GetStringFormat(c), StringTrimming.None);
                }

                LabelElement.SetAlignment(c, TextAlignment);
            }

            // These three steps run for every kind of TextCell. The font comes from this cell for
            // the context's grid, and the display text is cast to string.
            LabelElement.SetFont(Cell, LabelElement.ResolveFont(this, a.Grid));
            LabelElement.SetForeColor(Cell, ForeColor);
            LabelElement.SetText(Cell, a.GetDisplayText());
        }

        public global::Media.Images.ILayoutItem Image
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (global::Media.Images.ILayoutItem)imageItem;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                imageItem = value;
            }
        }

        /// <summary>
        /// The anchor area is set from the alignment and selected state before the image is looked
        /// up. The provider is requested by type from the model of the context's element. If no
        /// provider is found, the image is set to null, which clears any image from a previous
        /// pass.
        /// </summary>
        protected virtual void LoadImage(CellEvents.CellReference a)
        {
            LabelElement.SetAnchorArea(Image, new Layout2.Margin(GetAlignment(), GetSelected()));
            Image image = null;
            global::CellImageProvider provider = (global::CellImageProvider)LabelElement.ResolveService(LabelElement.GetModel(a.Element), typeof(global::CellImageProvider));
            if (provider != null)
            {
                image = (Image)LabelElement.CreateImage(provider, a);
            }
            LabelElement.SetImage(Image, image);
        }

        /// <summary>
        /// Initialize runs before Instance is built, so the default constructor runs after the
        /// bootstrapper is ready.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static LabelElement()
        {
            Diagnostics2.Bootstrapper.Initialize();
            Instance = new LabelElement();
        }

        /// <summary>
        /// Calling this also triggers the static constructor on first use and then calls Initialize
        /// again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EnsureInitialized()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        /// <summary>
        /// Each helper below casts its object arguments to concrete types and forwards one member
        /// access or call. An argument of another type throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetImageOf(object a) => ((LabelElement)a).Image;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CloneObject(object a) => ((ICloneable)a).Clone();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCellOf(object a) => ((LabelElement)a).Cell;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyTextLayoutOf(object a, CellEvents.CellReference b) => ((LabelElement)a).ApplyTextLayout(b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LoadImageOf(object a, CellEvents.CellReference b) => ((LabelElement)a).LoadImage(b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTextFormatFlags(object a, TextFormatFlags b) => ((global::TextDrawing2.TextDrawing)a).SetFormatFlags(b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static TextFormatFlags GetTextFormatFlags(object a) => ((global::TextDrawing2.TextDrawing)a).GetFormatFlags();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static TextFormatFlags ToTextFormatFlags(global::GraphicsScopes.CellAlignment a)
            => TextAlignmentMapping.AlignmentConverter.ToTextFormatFlags(a);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStringFormat(object a) => ((TextControls.Styled.FormattedTextControl)a).TextFormat;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormatFlags(object a, StringFormatFlags b) => ((StringFormat)a).FormatFlags = b;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTrimming(object a, StringTrimming b) => ((StringFormat)a).Trimming = b;

        /// <summary>
        /// The alignment is handed to the control through SetDataBinding.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAlignment(object a, global::GraphicsScopes.CellAlignment b) => ((TextControls.Styled.FormattedTextControl)a).SetDataBinding(b);

        /// <summary>
        /// GetDrawingFont on the base table cell, with the second argument cast to GridBase2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveFont(object a, object b) => ((TableCells.TableCell)a).GetDrawingFont((GridControls.GridBase2)b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFont(object a, object b) => ((global::Styling.Text.TextCell)a).Font = (Font)b;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetForeColor(object a, Color b) => ((global::Styling.Text.TextCell)a).ForeColor = b;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetText(object a, object b) => ((global::Styling.Text.TextCell)a).Value = (string)b;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAnchorArea(object a, object b) => ((global::Drawing.Anchoring.CellValue)a).AnchorArea = (Layout2.Margin)b;

        /// <summary>
        /// Expects the context's element to be a GridCell.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetModel(object a) => ((global::Controls.Views.GridCell)a).Model;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type GetTypeOf(RuntimeTypeHandle a)
        {
            return Type.GetTypeFromHandle(a);
        }

        /// <summary>
        /// The model must be a PageCache. The service is its FindPage result for the requested
        /// type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveService(object a, Type b) => ((PageCaching.PageCache)a).FindPage(b);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateImage(object a, CellEvents.CellReference b) => ((global::CellImageProvider)a).GetImage(b);

        /// <summary>
        /// A null image passes through the cast and clears the element's value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetImage(object a, object b) => ((global::Media.Images.ILayoutItem)a).Value = (Image)b;
        /// <summary>
        /// With a FormattedTextControl as the default text element, ApplyTextLayout takes the
        /// StringFormat branch unless Cell is replaced.
        /// </summary>
        public LabelElement()
        {
            cell = new TextControls.Styled.FormattedTextControl();
            imageItem = new PictureControls.PictureElement();
            SetFooterValue(Ui.Geometry.CellMargin.Align);
        }

        /// <summary>
        /// Elements that are CellValue are cloned through ICloneable so the copy does not share
        /// them with the original. Other values are shared by reference.
        /// </summary>
        public LabelElement(LabelElement other) : base(other)
        {
        	cell = other.cell is global::Drawing.Anchoring.CellValue ? ((System.ICloneable)other.cell).Clone() : other.cell;
        	imageItem = other.imageItem is global::Drawing.Anchoring.CellValue ? ((System.ICloneable)other.imageItem).Clone() : other.imageItem;
        }
    }
}

/*
 * An abstract base for grid table cells that keeps per-cell display settings and stores border,
 * padding, margin and content through the base component's value slots. Drawing and measuring both
 * call PrepareView with the cell reference before the base Draw or Measure runs, so a subclass can
 * load cell-specific state first. The static constructor fills the shared defaults, which the
 * parameterless constructor then applies, while the copy constructor copies the local fields after
 * the base constructor has run.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using GraphicsScopes;
using Ui.Geometry;
using Drawing.Anchoring;
using Views2;
using Drawing.Elements;
using GraphicsScopes;
using App.Borders;
using TrimMode;
using CellEvents;
using Measuring;
using GridControls;
using GraphicsStrokes;
using Widgets;
namespace TableCells
{
    [Serializable]
    public abstract class TableCell : ComponentBase, ViewElement, ICloneable
    {
        /// <summary>
        /// Public and writable, so a change here affects only cells constructed afterwards, because
        /// the constructor reads these values when it runs.
        /// </summary>
        public static CellBorder DefaultBorder;
        public static Margins DefaultPadding;
        public static Color DefaultBackColor;
        public static Color DefaultForeColor;
        public static CellAlignment DefaultAlignment;
        private bool selected;
        private CellAlignment alignment;
        /// <summary>
        /// Kept as object and cast to Font when Font is read.
        /// </summary>
        private object font;
        private Color foreColor;
        private bool wordWrap;
        private CellFormat format;
        private CellAlignment textAlignment;
        static TableCell()
        {
            DefaultBorder = new CellBorder(new StrokeStyle(Color.LightGray, 1f), new StrokeStyle(Color.LightGray, 1f));
            DefaultPadding = new Margins(2f);
            DefaultBackColor = Color.FromKnownColor(KnownColor.Window);
            DefaultForeColor = Color.FromKnownColor(KnownColor.WindowText);
            DefaultAlignment = CellAlignment.MiddleLeft;
        }
        public bool GetSelected() { return selected; }
        public void SetSelected(bool a) { selected = a; }
        public CellAlignment GetAlignment() { return alignment; }
        public void SetAlignment(CellAlignment a) { alignment = a; }
        public Font Font { get { return (Font)font; } set { font = value; } }
        public Color ForeColor { get { return foreColor; } set { foreColor = value; } }
        public bool WordWrap { get { return wordWrap; } set { wordWrap = value; } }
        public CellFormat GetFormat() { return format; }
        public void SetFormat(CellFormat a) { format = a; }
        public CellAlignment TextAlignment { get { return textAlignment; } set { textAlignment = value; } }
        /// <summary>
        /// A font set on the cell wins over the grid's font. The grid's font is used only when the
        /// cell's own Font is null.
        /// </summary>
        public virtual Font GetDrawingFont(GridBase2 a)
        {
            Font b;
            if(Font != null) { b = Font; } else { b = (Font)a.Font; }
            return b;
        }
        public Color BackColor
        {
            get
            {
                Color a;
                // The color is read from the cell value only when that value is a FilledElement.
                // Any other value reports DefaultBackColor.
                if(GetValue() is FilledElement) { a = ((FilledElement)GetValue()).BackColor; } else { a = DefaultBackColor; }
                return a;
            }
            set
            {
                // Setting a color on a value that is not a FilledElement does nothing, without
                // raising an error.
                if(!(GetValue() is FilledElement)) { return; }
                ((FilledElement)GetValue()).BackColor = value;
            }
        }
        public BorderStyle2 Border { get { return GetPrimaryValue(); } set { SetPrimaryValue(value); } }
        public Margins GetPadding() { return GetSecondaryValue(); }
        public void SetPadding(Margins a) { SetSecondaryValue(a); }
        public CellMargin GetMargin() { return GetFooterValue(); }
        public void SetMargin(CellMargin a) { SetFooterValue(a); }
        /// <summary>
        /// PrepareView must run before Draw so that Draw sees the state for this cell reference.
        /// </summary>
        public void DrawCell(CellReference a, GraphicsScope b, RectangleF c)
        {
            PrepareView(a);
            Draw(b, c);
        }
        protected virtual void PrepareView(CellReference a)
        {
        }
        public Size Measure(CellReference a, Size b)
        {
            // The context is built on the grid cast to a Control and is disposed in the finally
            // block, even when measuring throws.
            MeasureContext c = new MeasureContext((Control)a.Grid);
            try
            {
                PrepareView(a);
                SizeF d = Measure(c, SizeF.Empty, b);
                // Rounds each dimension up, so a measured 10.2 by 3.7 becomes 11 by 4.
                Size e = Size.Ceiling(d);
                return e;
            }
            finally
            {
                if(c != null) ((IDisposable)c).Dispose();
            }
        }
        public CellValue GetValue() { return GetElementValue(); }
        public void SetValue(CellValue a) { SetElementValue(a); }
        public TableCell()
        {
            SetPrimaryValue(DefaultBorder);
            SetSecondaryValue(DefaultPadding);
            // A fresh FilledElement is stored so the BackColor getter and setter work on a new
            // cell.
            SetElementValue(new FilledElement { BackColor = DefaultBackColor });
            foreColor = DefaultForeColor;
            alignment = DefaultAlignment;
            textAlignment = DefaultAlignment;
        }

        public TableCell(TableCell other) : base(other)
        {
        	selected = other.selected;
        	alignment = other.alignment;
        	font = other.font;
        	foreColor = other.foreColor;
        	wordWrap = other.wordWrap;
        	format = other.format;
        	textAlignment = other.textAlignment;
        }
    }
}

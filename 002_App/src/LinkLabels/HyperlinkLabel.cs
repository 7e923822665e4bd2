/*
 * A Windows Forms user control that paints its own link label. It draws a rounded background and
 * an optional border, then an image chosen by enabled and hover state, then the text inside the
 * border. Property setters store a value and usually call Invalidate, so the next OnPaint uses it.
 * Mouse enter and leave toggle the hover flag that both PaintLink and OnPaint read. The
 * StringFormat held in textFormat is shared by the alignment accessors, the TextFormat property
 * and painting.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using Collections5;
using Geometry;
using GraphicsScopes;
using Layout2;
using PictureControls;
using Rendering;
using TextControls.Styled;
using GraphicsScopes;
using GraphicsScopes;
namespace LinkLabels
{
    [DefaultEvent("Click")]
    public partial class HyperlinkLabel : UserControl
    {
        /// <summary>
        /// Dispose releases this container only when it is not null.
        /// </summary>
        private Container components;
        private Image normalImage;
        private Image hoverImage;
        private Image disabledImage;
        private CellAlignment labelAlignment;
        /// <summary>
        /// Typed as object, but it is created as a StringFormat and replaced only through the
        /// StringFormat-typed TextFormat setter, so the casts to StringFormat hold.
        /// </summary>
        private object textFormat;
        private bool showUnderline;
        private bool wordWrap;
        private bool visited;
        /// <summary>
        /// Pixel thickness of the outline; OnPaint also shrinks the content area by this amount on
        /// every side.
        /// </summary>
        private Int32 borderWidth;
        /// <summary>
        /// Used as the corner radius of the rounded shape; any positive value also turns on
        /// high-quality smoothing.
        /// </summary>
        private Double lineWidth;
        private Color linkColor;
        /// <summary>
        /// Fill colour painted by PaintLink, kept apart from the inherited BackColor, which the
        /// constructor sets to Transparent.
        /// </summary>
        private Color backColor;
        private bool isHovered;
        public HyperlinkLabel()
        {
            components = null;
            labelAlignment = CellAlignment.MiddleLeft;
            // Each control gets its own instance, so SetTextAlignment changes only this control's
            // format.
            textFormat = new StringFormat(StringFormat.GenericDefault);
            showUnderline = true;
            wordWrap = false;
            visited = false;
            borderWidth = 0;
            lineWidth = 0;
            linkColor = Color.Black;
            backColor = Color.FromKnownColor(KnownColor.Control);
            isHovered = false;
            PrepareLayout(this);
            InitializeComponent();
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.StandardClick, true);
            SetStyle(ControlStyles.StandardDoubleClick, true);
            // The painted shape depends on ClientRectangle, so the whole control must repaint on
            // resize.
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            
            // This only works because SupportsTransparentBackColor was enabled above; Control
            // rejects a transparent back colour without that style.
            base.BackColor = Color.Transparent;
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The font, colour and size set here are the values OnPaint later hands to the text
        /// element.
        /// </summary>
        private void InitializeComponent()
        {
            Font = new Font("Verdana", 8.25f, FontStyle.Underline, GraphicsUnit.Point, Convert.ToByte(0));
            Cursor = Cursors.Hand;
            ForeColor = Color.Blue;
            Name = "";
            Size = new Size(148, 20);
        }
        
        [DefaultValue(null)]
        public Image NormalImage
        {
            get
            {
                return normalImage;
            }
            set
            {
                normalImage = value;
                Invalidate(true);
            }
        }
        
        [DefaultValue(null)]
        public Image HoverImage
        {
            get
            {
                return hoverImage;
            }
            // No repaint here, so a new hover image first shows on the next paint, such as the
            // next mouse enter.
            set
            {
                hoverImage = value;
            }
        }
        
        [DefaultValue(null)]
        public Image DisabledImage
        {
            get
            {
                return disabledImage;
            }
            set
            {
                disabledImage = value;
            }
        }
        
        [DefaultValue(CellAlignment.MiddleLeft)]
        public CellAlignment LabelAlignment
        {
            get
            {
                return labelAlignment;
            }
            set
            {
                labelAlignment = value;
                Invalidate(true);
            }
        }
        
        /// <summary>
        /// Reads the alignment back from the StringFormat flags rather than a stored field, so it
        /// also reflects a format assigned through TextFormat.
        /// </summary>
        public CellAlignment GetTextAlignment()
        {
            return GraphicsHelpers.GetEdgeFlags(textFormat);
        }
        
        /// <summary>
        /// Mutates the current format object in place, so a StringFormat passed in through
        /// TextFormat is changed as well.
        /// </summary>
        public void SetTextAlignment(CellAlignment alignment)
        {
            GraphicsHelpers.ApplyTextAlignment(alignment, textFormat);
            Invalidate(true);
        }
        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public StringFormat TextFormat
        {
            get
            {
                return (StringFormat)textFormat;
            }
            set
            {
                textFormat = value;
                Invalidate(true);
            }
        }
        
        [DefaultValue(true)]
        public bool ShowUnderline
        {
            get
            {
                return showUnderline;
            }
            set
            {
                showUnderline = value;
                Invalidate(true);
            }
        }
        
        [DefaultValue(false)]
        public bool WordWrap
        {
            get
            {
                return wordWrap;
            }
            set
            {
                wordWrap = value;
                Invalidate(true);
            }
        }
        
        [DefaultValue(false)]
        public bool Visited
        {
            get
            {
                return visited;
            }
            // No repaint; the flag only matters for the hover highlight in PaintLink.
            set
            {
                visited = value;
            }
        }
        
        /// <summary>
        /// Re-exposes the inherited Text to the designer and property grid, which UserControl
        /// hides.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }
        
        [DefaultValue(0)]
        public Int32 BorderWidth
        {
            get
            {
                return borderWidth;
            }
            set
            {
                borderWidth = value;
                Invalidate(true);
            }
        }
        
        [DefaultValue(0)]
        public Double LineWidth
        {
            get
            {
                return lineWidth;
            }
            set
            {
                lineWidth = value;
                Invalidate(true);
            }
        }
        
        public Color GetLinkColor()
        {
            return linkColor;
        }
        
        public void SetLinkColor(Color color)
        {
            linkColor = color;
            Invalidate(true);
        }
        /// <summary>
        /// Hides Control.BackColor with new, so callers that hold the control as a Control still
        /// read the transparent base value.
        /// </summary>
        public new Color BackColor
        {
            get { return backColor; }
            set
            {
                backColor = value;
                Invalidate();
            }
        }
        
        /// <summary>
        /// Invalidate without children is enough, because only this control's own painting depends
        /// on the hover flag.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            isHovered = true;
            Invalidate();
        }
        
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            isHovered = false;
            Invalidate();
        }
        
        protected virtual void PaintLink(Graphics graphics)
        {
            Int32 width;
            Double radius;
            Color borderColor, fillColor, highlight;
            RoundedRectangle shape;
            width = BorderWidth;
            radius = LineWidth;
            borderColor = GetLinkColor();
            fillColor = BackColor;
            // The highlight applies only when the link is visited, hovered and enabled. The fill
            // becomes the system Highlight colour at alpha 75 of 255, and a zero border is raised
            // to 1 pixel so the outline shows. This changes only the local width; OnPaint still
            // insets by BorderWidth, which stays 0.
            if (visited && isHovered && Enabled)
            {
                highlight = Color.FromKnownColor(KnownColor.Highlight);
                fillColor = Color.FromArgb(75, highlight);
                if (width == 0)
                {
                    width = 1;
                }
                borderColor = highlight;
            }

            // The shape always covers the full client area. The border inset in OnPaint applies
            // only to the image and text.
            shape = new RoundedRectangle(ClientRectangle, radius);
            using (SolidBrush brush = new SolidBrush(fillColor))
            {
                GraphicsHelpers.FillInteriorRegion(graphics, shape, brush);
            }
            // The fill is drawn even with no border; a zero or negative width returns before any
            // pen is created.
            if (width <= 0)
            {
                return;
            }
            using (Pen pen = new Pen(borderColor, width))
            {
                GraphicsHelpers.DrawBorderPath(graphics, shape, pen);
            }
        }
        
        protected override void OnPaint(PaintEventArgs e)
        {
            Boolean hideImage;
            Image image;
            Rectangle bounds;
            PaintCommandList commands;
            FormattedTextControl text;
            PictureElement picture;
            base.OnPaint(e);
            // Smoothing is needed only when the corners are rounded.
            if (LineWidth > 0)
            {
                e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            }
            PaintLink(e.Graphics);
            hideImage = false;
            // Enabled and hovered with a hover image uses the hover image, and other enabled
            // states use the normal image. When disabled, the disabled image is used, or the image
            // is hidden if there is none. The chosen image can still be null.
            image = normalImage;
            if (Enabled)
            {
                if (isHovered && hoverImage != null)
                {
                    image = hoverImage;
                }
            }
            else
            {
                if (disabledImage == null)
                {
                    hideImage = true;
                }
                else
                {
                    image = disabledImage;
                }
            }

            bounds = ClientRectangle;
            if (BorderWidth > 0)
            {
                // With the default 148x20 size and BorderWidth 2, the bounds become X 2, Y 2,
                // width 144, height 16. checked makes an arithmetic overflow throw
                // OverflowException instead of wrapping.
                bounds = checked(new Rectangle(bounds.X + BorderWidth, bounds.Y + BorderWidth, bounds.Width - BorderWidth * 2, bounds.Height - BorderWidth * 2));
            }
            commands = new PaintCommandList();
            text = new FormattedTextControl(Text);
            // The picture is placed from LabelAlignment and WordWrap. The text is placed from the
            // alignment read back from the StringFormat, so the two are positioned independently.
            picture = new PictureElement(image);
            ((IDrawable)picture).AnchorArea = new Margin(labelAlignment, wordWrap);
            picture.SetVisible(!hideImage);
            ((IDrawable)text).AnchorArea = new Margin(GraphicsHelpers.GetEdgeFlags(textFormat), false);
            text.TextFormat = (StringFormat)textFormat;
            text.Font = Font;
            text.ForeColor = ForeColor;
            text.SetAutoSizeEnabled(Enabled);
            commands.GetItems().Add(picture);
            commands.GetItems().Add(text);
            using (GraphicsScope scope = new GraphicsScope(e.Graphics, e.ClipRectangle))
            {
                ((IDrawable)commands).Draw(scope, bounds);
            }
        }
        
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Passing true also invalidates child controls, not just this control's surface.
            Invalidate(true);
        }
    }
}

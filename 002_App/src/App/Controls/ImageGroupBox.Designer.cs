namespace App.Controls
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;

    public partial class ImageGroupBox : System.Windows.Forms.GroupBox
    {
        private object image;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ImageGroupBox()
        {
            this.image = null;
            InitializeInstance(this);
        }

        public System.Drawing.Image Image
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Image)this.image;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.image = value;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            StringFormat format = new StringFormat();
            SetTrimming(format, StringTrimming.Character);
            SetAlignment(format, StringAlignment.Near);
            if (GetRightToLeft(this) == RightToLeft.Yes) {
                SetFormatFlags(format, GetFormatFlags(format) | StringFormatFlags.DirectionRightToLeft);
            }
            Rectangle bounds = GetClientRectangle(this);
            SizeF textSize = MeasureText(GetGraphics(e), GetText(this), GetFont(this), ToSizeF(bounds.Size), format);

            if (IsEnabled(this)) {
                Brush brush = new SolidBrush(GetForeColor(this));
                try {
                    DrawText(GetGraphics(e), GetText(this), GetFont(this), brush, ToRectangleF(GetClientRectangle(this)), format);
                } finally {
                    if (brush != null) DisposeObject(brush);
                }
            } else {
                DrawDisabledText(GetGraphics(e), GetText(this), GetFont(this), GetBackColor(this), ToRectangleF(GetClientRectangle(this)), format);
            }

            Pen lightPen = new Pen(GetLightColor(GetBackColor(this)), (float) GetBorderSize().Height);
            Pen darkPen = new Pen(GetDarkColor(GetBackColor(this)), (float) GetBorderSize().Height);
            Point start = new Point(GetClientRectangle(this).Left, GetClientRectangle(this).Top + (int)(GetFontHeight(GetFont(this)) / 2f));
            Point end = new Point(GetClientRectangle(this).Right, GetClientRectangle(this).Top + (int)(GetFontHeight(GetFont(this)) / 2f));
            if (GetRightToLeft(this) == RightToLeft.Yes) {
                end.X -= (int)textSize.Width;
                if (this.image != null) {
                    start.X += 17;
                    DrawImageRect(GetGraphics(e), this.image, 0, 0, 16, 16);
                }
            } else {
                start.X += (int)textSize.Width;
                if (this.image != null) {
                    end.X -= 17;
                    DrawImageRect(GetGraphics(e), this.image, end.X + 1, 0, 16, 16);
                }
            }

            DrawLine2(GetGraphics(e), darkPen, start, end);
            if (GetFlatStyle(this) != FlatStyle.Flat) {
                start.Offset(0, (int)RoundUp(GetBorderSize().Height / 2f));
                end.Offset(0, (int)RoundUp(GetBorderSize().Height / 2f));
                DrawLine2(GetGraphics(e), lightPen, start, end);
            }
            DisposePen(lightPen);
            DisposePen(darkPen);
        }
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTrimming(object format, StringTrimming trimming) => ((System.Drawing.StringFormat)format).Trimming = trimming;
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAlignment(object format, StringAlignment alignment) => ((System.Drawing.StringFormat)format).Alignment = alignment;
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static RightToLeft GetRightToLeft(object control) => ((System.Windows.Forms.Control)control).RightToLeft;
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static StringFormatFlags GetFormatFlags(object format) => ((System.Drawing.StringFormat)format).FormatFlags;
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetFormatFlags(object format, StringFormatFlags flags) => ((System.Drawing.StringFormat)format).FormatFlags = flags;
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetGraphics(object args) => ((System.Windows.Forms.PaintEventArgs)args).Graphics;
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetText(object control) => ((System.Windows.Forms.Control)control).Text;
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFont(object control) => ((System.Windows.Forms.Control)control).Font;
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.Rectangle GetClientRectangle(object control) => ((System.Windows.Forms.Control)control).ClientRectangle;
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.SizeF ToSizeF(System.Drawing.Size size)
        {
            return (System.Drawing.SizeF)size;
        }
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.SizeF MeasureText(object graphics, object text, object font, System.Drawing.SizeF layoutArea, object format) => ((System.Drawing.Graphics)graphics).MeasureString((string)text, (System.Drawing.Font)font, layoutArea, (System.Drawing.StringFormat)format);
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsEnabled(object control) => ((System.Windows.Forms.Control)control).Enabled;
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetForeColor(object control) => ((System.Windows.Forms.Control)control).ForeColor;
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.RectangleF ToRectangleF(System.Drawing.Rectangle rectangle)
        {
            return (System.Drawing.RectangleF)rectangle;
        }
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DrawText(object graphics, object text, object font, object brush, System.Drawing.RectangleF layout, object format) => ((System.Drawing.Graphics)graphics).DrawString((string)text, (System.Drawing.Font)font, (System.Drawing.Brush)brush, layout, (System.Drawing.StringFormat)format);
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object value) => ((System.IDisposable)value).Dispose();
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetBackColor(object control) => ((System.Windows.Forms.Control)control).BackColor;
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DrawDisabledText(object graphics, object text, object font, System.Drawing.Color color, System.Drawing.RectangleF layout, object format) => ControlPaint.DrawStringDisabled((System.Drawing.Graphics)graphics, (string)text, (System.Drawing.Font)font, color, layout, (System.Drawing.StringFormat)format);
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetLightColor(System.Drawing.Color color)
        {
            return System.Windows.Forms.ControlPaint.LightLight(color);
        }
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.Size GetBorderSize()
        {
            return System.Windows.Forms.SystemInformation.BorderSize;
        }
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetDarkColor(System.Drawing.Color color)
        {
            return System.Windows.Forms.ControlPaint.Dark(color);
        }
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetFontHeight(object font) => ((System.Drawing.Font)font).Height;
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DrawImageRect(object graphics, object image, int x, int y, int width, int height) => ((System.Drawing.Graphics)graphics).DrawImage((System.Drawing.Image)image, x, y, width, height);
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FlatStyle GetFlatStyle(object groupBox) => ((System.Windows.Forms.GroupBox)groupBox).FlatStyle;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DrawLine2(object graphics, object pen, System.Drawing.Point start, System.Drawing.Point end) => ((System.Drawing.Graphics)graphics).DrawLine((System.Drawing.Pen)pen, start, end);
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double RoundUp(double value)
        {
            return System.Math.Ceiling(value);
        }
    
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposePen(object pen) => ((System.Drawing.Pen)pen).Dispose();
        internal static void InitializeInstance(object a) { }
    }
}

/*
 * Draws a text label over a Direct3D 9 scene as a half-transparent gradient box with a thin dark
 * outline and the text inside it. Text is measured and drawn either with a Direct3D font the label
 * builds itself or, if the second constructor supplied one, with a shared text renderer's font.
 * The Text setter and every Render call size the box from the measured text plus 5 pixels of
 * padding on each side. Render switches on alpha blending, draws the background, then the border,
 * then the text, and switches blending off again. The static helpers below each cast an
 * object-typed field back to its Direct3D or drawing type before calling into it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Drawing;

using VertexData2;
using RenderJobs;

namespace TextOverlay
{
    public partial class OverlayLabel : IRenderable, IDisposable
    {
        /// <summary>
        /// The SlimDX device, kept as object and cast back at each use; Dispose sets it to null.
        /// </summary>
        private object _device;

        /// <summary>
        /// Direct3D font used when there is no text renderer; the first constructor and the Font
        /// setter create it, and it is released on replacement and in Dispose.
        /// </summary>
        private object _d3dFont;

        /// <summary>
        /// Set only by the second constructor; when not null, it takes over measuring and drawing
        /// from _d3dFont.
        /// </summary>
        private readonly object _textRenderer;

        private object _text;

        /// <summary>
        /// GDI font passed to the Font setter; the label owns it from then on and disposes it when
        /// it is replaced or in Dispose.
        /// </summary>
        private object _font;

        /// <summary>
        /// Only stored and returned; rendering never reads it.
        /// </summary>
        private string _title;

        /// <summary>
        /// Top-left corner of the box in screen pixels, because the vertices use pre-transformed
        /// coordinates.
        /// </summary>
        private System.Drawing.PointF _location;

        /// <summary>
        /// Derived from the measured text, so only this class sets it.
        /// </summary>
        private System.Drawing.SizeF _size;

        /// <summary>
        /// Builds its own 8-point regular Direct3D font; the GDI font is disposed as soon as the
        /// Direct3D font has been created from it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public OverlayLabel(SlimDX.Direct3D9.Device a)
        {
            InitializeGraphics();
            InitializeInstance(this);
            _device = a;
            using (System.Drawing.Font b = new System.Drawing.Font(Localization3.StringTable.GetFormatName(47898), 8.0F, System.Drawing.FontStyle.Regular))
            {
                _d3dFont = new SlimDX.Direct3D9.Font(a, b);
            }
        }

        /// <summary>
        /// Creates no Direct3D font, so until the Font setter is used, all text goes through the
        /// given renderer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public OverlayLabel(SlimDX.Direct3D9.Device a, DirectXText.TextRenderer b)
        {
            InitializeGraphics();
            InitializeInstance(this);
            _device = a;
            _textRenderer = b;
        }

        public string Title
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _title;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _title = value;
            }
        }

        public string Text
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (string)_text;
            }

            // Resizes the box at once, so GetSize is correct before the first Render; for example,
            // text measured at 80x14 gives 90x24 after the Inflate below.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                System.Drawing.Rectangle bounds;
                _text = value;
                if (_textRenderer != null)
                {
                    bounds = MeasureText(GetHostFont(_textRenderer), null, value, SlimDX.Direct3D9.DrawTextFormat.Left);
                }
                else
                {
                    bounds = MeasureText(_d3dFont, null, value, SlimDX.Direct3D9.DrawTextFormat.Left);
                }

                // Grows the rectangle by 5 on every side, adding 10 to width and height; Render
                // draws the text at location plus 5 to match.
                bounds.Inflate(5, 5);
                SetSize(new System.Drawing.SizeF((float)bounds.Width, (float)bounds.Height));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public PointF GetLocation()
        {
            return _location;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public void SetLocation(PointF location)
        {
            _location = location;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public SizeF GetSize()
        {
            return _size;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        private void SetSize(SizeF size)
        {
            _size = size;
        }

        public System.Drawing.Font Font
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (System.Drawing.Font)_font;
            }

            // Assigning the font already held returns early, so the font is not disposed and then
            // stored again.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (_font == (object)value)
                {
                    return;
                }

                if (_font != null)
                {
                    DisposeFont(_font);
                }

                _font = value;
                // The Direct3D font is rebuilt from the new GDI font, which also gives a
                // renderer-based label a _d3dFont, though the renderer stays in use while it is
                // set.
                if (_d3dFont != null)
                {
                    DisposeComObject(_d3dFont);
                }

                _d3dFont = new SlimDX.Direct3D9.Font((SlimDX.Direct3D9.Device)_device, (System.Drawing.Font)_font);
            }
        }

        /// <summary>
        /// Vertices are ordered top-left, top-right, bottom-left, bottom-right, so the triangle
        /// strip's two triangles cover the rectangle. Color4 takes alpha first, so the top is 80%
        /// opaque grey and the bottom is 80% opaque brown, which the device shades into a vertical
        /// gradient.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawBackground()
        {
            SlimDX.Color4 topColor = new SlimDX.Color4(0.8F, 0.3F, 0.3F, 0.3F);
            SlimDX.Color4 bottomColor = new SlimDX.Color4(0.8F, 0.6F, 0.3F, 0.1F);
            ColoredVertex[] vertices = new ColoredVertex[4];

            vertices[0].X = GetLocation().X;
            vertices[0].Y = GetLocation().Y;
            // Z of 0 and Rhw of 1 place the point directly at screen pixel X, Y with no
            // transformation.
            vertices[0].Z = 0F;
            vertices[0].Rhw = 1F;
            vertices[0].Color = topColor.ToArgb();

            vertices[1].X = GetLocation().X + GetSize().Width;
            vertices[1].Y = GetLocation().Y;
            vertices[1].Z = 0F;
            vertices[1].Rhw = 1F;
            vertices[1].Color = topColor.ToArgb();

            vertices[2].X = GetLocation().X;
            vertices[2].Y = GetLocation().Y + GetSize().Height;
            vertices[2].Z = 0F;
            vertices[2].Rhw = 1F;
            vertices[2].Color = bottomColor.ToArgb();

            vertices[3].X = GetLocation().X + GetSize().Width;
            vertices[3].Y = GetLocation().Y + GetSize().Height;
            vertices[3].Z = 0F;
            vertices[3].Rhw = 1F;
            vertices[3].Color = bottomColor.ToArgb();

            // The vertex format must be set before drawing user primitives so the device reads
            // each 20-byte ColoredVertex as position plus diffuse color.
            SetVertexFormat(_device, GetVertexFormat());
            ((SlimDX.Direct3D9.Device)_device).DrawUserPrimitives<ColoredVertex>(SlimDX.Direct3D9.PrimitiveType.TriangleStrip, 2, vertices);
        }

        /// <summary>
        /// Walks the four corners clockwise and repeats the first as a fifth vertex, so the
        /// 4-segment line strip closes the outline; the color is 80% opaque black.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawBorder()
        {
            ColoredVertex[] vertices = new ColoredVertex[5];
            SlimDX.Color4 borderColor = new SlimDX.Color4(0.8F, 0F, 0F, 0F);
            int color = borderColor.ToArgb();

            vertices[0].X = GetLocation().X;
            vertices[0].Y = GetLocation().Y;
            vertices[0].Z = 0F;
            vertices[0].Rhw = 1.0F;
            vertices[0].Color = color;

            vertices[1].X = GetLocation().X + GetSize().Width;
            vertices[1].Y = GetLocation().Y;
            vertices[1].Z = 0F;
            vertices[1].Rhw = 1.0F;
            vertices[1].Color = color;

            vertices[2].X = GetLocation().X + GetSize().Width;
            vertices[2].Y = GetLocation().Y + GetSize().Height;
            vertices[2].Z = 0F;
            vertices[2].Rhw = 1.0F;
            vertices[2].Color = color;

            vertices[3].X = GetLocation().X;
            vertices[3].Y = GetLocation().Y + GetSize().Height;
            vertices[3].Z = 0F;
            vertices[3].Rhw = 1.0F;
            vertices[3].Color = color;

            vertices[4] = vertices[0];

            SetVertexFormat(_device, GetVertexFormat());
            ((SlimDX.Direct3D9.Device)_device).DrawUserPrimitives<ColoredVertex>(SlimDX.Direct3D9.PrimitiveType.LineStrip, 4, vertices);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Render()
        {
            System.Drawing.Rectangle bounds;
            SlimDX.Color4 textColor;

            // Source-alpha blending lets the 0.8 and 0.9 alpha values of the box, border and text
            // show the scene behind them.
            SetRenderStateFlag(_device, SlimDX.Direct3D9.RenderState.AlphaBlendEnable, true);
            SetRenderStateValue(_device, SlimDX.Direct3D9.RenderState.SourceBlend, (int)SlimDX.Direct3D9.Blend.SourceAlpha);
            SetRenderStateValue(_device, SlimDX.Direct3D9.RenderState.DestinationBlend, (int)SlimDX.Direct3D9.Blend.InverseSourceAlpha);

            if ((object)Text == null)
            {
                return;
            }

            // Measuring again on every frame keeps the box matched to the current text and
            // whichever font is in use.
            if (_textRenderer != null)
            {
                bounds = MeasureText(GetHostFont(_textRenderer), null, Text, SlimDX.Direct3D9.DrawTextFormat.Left);
            }
            else
            {
                bounds = MeasureText(_d3dFont, null, Text, SlimDX.Direct3D9.DrawTextFormat.Left);
            }

            bounds.Inflate(5, 5);
            SetSize(new SizeF((float)bounds.Width, (float)bounds.Height));

            // Order matters: the border is drawn over the background, and the text is drawn last
            // so nothing covers it.
            DrawBackground();
            DrawBorder();

            // 90% opaque light grey in Color4's alpha-first order, inset by the same 5 pixels
            // added by Inflate.
            textColor = new SlimDX.Color4(0.9F, 0.8F, 0.8F, 0.8F);
            if (_textRenderer != null)
            {
                DrawHostText(_textRenderer, Text, (int)GetLocation().X + 5, (int)GetLocation().Y + 5, textColor);
            }
            else
            {
                DrawText(_d3dFont, null, Text, (int)GetLocation().X + 5, (int)GetLocation().Y + 5, textColor);
            }

            // Turns blending off again so later drawing on the same device does not inherit it.
            SetRenderStateFlag(_device, SlimDX.Direct3D9.RenderState.AlphaBlendEnable, false);
        }

        /// <summary>
        /// Releases the Direct3D font and the owned GDI font; the text renderer is not disposed
        /// here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            if (_d3dFont != null)
            {
                DisposeComObject(_d3dFont);
            }

            if (_font != null)
            {
                DisposeFont(_font);
            }

            _device = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeGraphics()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeObject(System.Object target)
        {
            ((System.IDisposable)target).Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsReady()
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsFaulted()
        {
            return false;
        }

        /// <summary>
        /// A null sprite is cast and passed through unchanged; every caller in this class passes
        /// null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Rectangle MeasureText(System.Object font, System.Object sprite, System.Object text, SlimDX.Direct3D9.DrawTextFormat format)
        {
            return ((SlimDX.Direct3D9.Font)font).MeasureString((SlimDX.Direct3D9.Sprite)sprite, (string)text, format);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Object GetHostFont(System.Object renderer)
        {
            return ((DirectXText.TextRenderer)renderer).Font;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeFont(System.Object font)
        {
            ((System.Drawing.Font)font).Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeComObject(System.Object comObject)
        {
            ((SlimDX.ComObject)comObject).Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SlimDX.Direct3D9.VertexFormat GetVertexFormat()
        {
            return ColoredVertex.GetFormat();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetVertexFormat(System.Object device, SlimDX.Direct3D9.VertexFormat format)
        {
            ((SlimDX.Direct3D9.Device)device).VertexFormat = format;
        }

        /// <summary>
        /// Overloads on the device's SetRenderState are chosen by the bool or int argument, which
        /// is why there are two wrappers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SlimDX.Result SetRenderStateFlag(System.Object device, SlimDX.Direct3D9.RenderState state, bool value)
        {
            return ((SlimDX.Direct3D9.Device)device).SetRenderState(state, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SlimDX.Result SetRenderStateValue(System.Object device, SlimDX.Direct3D9.RenderState state, int value)
        {
            return ((SlimDX.Direct3D9.Device)device).SetRenderState(state, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int DrawText(System.Object font, System.Object sprite, System.Object text, int x, int y, SlimDX.Color4 color)
        {
            return ((SlimDX.Direct3D9.Font)font).DrawString((SlimDX.Direct3D9.Sprite)sprite, (string)text, x, y, color);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawHostText(System.Object renderer, System.Object text, int x, int y, SlimDX.Color4 color)
        {
            ((DirectXText.TextRenderer)renderer).DrawText((string)text, x, y, color);
        }
        /// <summary>
        /// Has an empty body; both constructors call it before any field is set.
        /// </summary>
        internal static void InitializeInstance(object a) { }
    }
}

namespace VertexData2
{
    /// <summary>
    /// Field order matches PositionRhw with Diffuse: four floats for the screen position, then a
    /// packed ARGB color, 20 bytes per vertex.
    /// </summary>
    internal struct ColoredVertex
    {
        public float X;

        public float Y;

        public float Z;

        public float Rhw;

        /// <summary>
        /// Holds the packed value from Color4.ToArgb.
        /// </summary>
        public int Color;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public static SlimDX.Direct3D9.VertexFormat GetFormat()
        {
            // Tells Direct3D that positions are already in screen space and that each vertex
            // carries one diffuse color, matching the struct's fields.
            return SlimDX.Direct3D9.VertexFormat.PositionRhw | SlimDX.Direct3D9.VertexFormat.Diffuse;
        }

        /// <summary>
        /// Returns a constant result with no check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsEnabled()
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsDisabled()
        {
            return false;
        }
    }
}

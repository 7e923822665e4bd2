/*
 * Draws a small screen-space label on a Direct3D 9 device: an optional texture icon on the left,
 * then a line of text on a translucent gradient box with a dark outline. Text is measured and
 * drawn either through a supplied DirectXText.TextRenderer or through a Direct3D font the label
 * owns, depending on which constructor ran. Render recomputes the box size from the icon and text
 * each time it runs. UpdateHover tests a point against the last stored position and size, so hover
 * state follows the most recent Render or Text assignment. The static helpers at the end cast
 * their object arguments to concrete SlimDX or renderer types and forward the call.
 */
using System;
using System.Drawing;
using SlimDX;
using RenderJobs;

namespace Models2
{
    public class OverlayLabel : IRenderable, IDisposable
    {
        /// <summary>
        /// Device that every draw call and every font creation targets; Dispose clears it.
        /// </summary>
        private SlimDX.Direct3D9.Device _device;
        /// <summary>
        /// Direct3D font used for measuring and drawing whenever no text renderer was supplied; the
        /// first constructor creates it and the Font setter rebuilds it.
        /// </summary>
        private SlimDX.Direct3D9.Font _d3dFont;
        private readonly DirectXText.TextRenderer _textRenderer;
        private string _text;
        /// <summary>
        /// GDI font assigned through Font; the label disposes it when it is replaced and in
        /// Dispose, so whoever assigns it hands over ownership.
        /// </summary>
        private System.Drawing.Font _gdiFont;
        /// <summary>
        /// Icon texture; it is only referenced here and never disposed by the label.
        /// </summary>
        private SlimDX.Direct3D9.Texture _texture;
        private string _title;
        private PointF _position;
        /// <summary>
        /// Box size, written by the Text setter and again by every Render that has text;
        /// UpdateHover and the draw methods read it.
        /// </summary>
        private SizeF _size;
        private bool _isHovered;

        public OverlayLabel(SlimDX.Direct3D9.Device device)
        {
            _device = device;
            // Temporary 8-point bold GDI font whose face name comes from the string table; it only
            // serves to build the Direct3D font and is disposed in the finally block whether or
            // not that succeeds.
            System.Drawing.Font font = new System.Drawing.Font(Localization3.StringTable.GetFormatName(47200), 8f, FontStyle.Bold);
            try
            {
                _d3dFont = new SlimDX.Direct3D9.Font(device, font);
            }
            finally
            {
                if (font != null) DisposeObject(font);
            }
        }

        /// <summary>
        /// With a text renderer no Direct3D font is created; measuring and drawing then go through
        /// the renderer and its font.
        /// </summary>
        public OverlayLabel(SlimDX.Direct3D9.Device device, DirectXText.TextRenderer textRenderer)
        {
            _device = device;
            _textRenderer = textRenderer;
        }

        public SlimDX.Direct3D9.Texture GetTexture()
        {
            return _texture;
        }

        public void SetTexture(SlimDX.Direct3D9.Texture texture)
        {
            _texture = texture;
        }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // The new text is measured with the same font the label draws with, then inflated
                // by 5 on every side, so 60x14 text gives a 70x24 box. Render later replaces this
                // size with one that also counts the icon.
                _text = value;
                Rectangle bounds;
                if (_textRenderer != null)
                {
                    bounds = MeasureText(GetPainterFont(_textRenderer), null, value, SlimDX.Direct3D9.DrawTextFormat.Left);
                }
                else
                {
                    bounds = MeasureText(_d3dFont, null, value, SlimDX.Direct3D9.DrawTextFormat.Left);
                }
                bounds.Inflate(5, 5);
                SetSize(new SizeF((float)bounds.Width, (float)bounds.Height));
            }
        }

        public PointF GetPosition()
        {
            return _position;
        }

        public void SetPosition(PointF position)
        {
            _position = position;
        }

        public SizeF GetSize()
        {
            return _size;
        }

        private void SetSize(SizeF size)
        {
            _size = size;
        }

        public System.Drawing.Font Font
        {
            get
            {
                return _gdiFont;
            }
            set
            {
                // Assigning the font already held returns before anything is disposed, which would
                // otherwise destroy the font being kept.
                if (_gdiFont == value)
                {
                    return;
                }
                if (_gdiFont != null)
                {
                    DisposeFont(_gdiFont);
                }
                _gdiFont = value;
                if (_d3dFont != null)
                {
                    DisposeComObject(_d3dFont);
                }
                // The Direct3D font is rebuilt from the new GDI font on the label's device, so
                // later measuring and drawing without a text renderer use it.
                _d3dFont = new SlimDX.Direct3D9.Font(_device, _gdiFont);
            }
        }

        /// <summary>
        /// Fills the box with a two-triangle strip in the order top-left, top-right, bottom-left,
        /// bottom-right. The top vertices take one colour and the bottom ones the other, so the
        /// fill blends vertically. Positions are screen pixels with Z 0 and Rhw 1.
        /// </summary>
        private void DrawBackground()
        {
            Color4 topColor = new Color4(0.8f, 0.3f, 0.3f, 0.3f);
            Color4 bottomColor = new Color4(0.8f, 0.6f, 0.3f, 0.1f);
            VertexData2.ColoredVertex[] vertices = new VertexData2.ColoredVertex[4];

            vertices[0].X = GetPosition().X;
            vertices[0].Y = GetPosition().Y;
            vertices[0].Z = 0f;
            vertices[0].Rhw = 1f;
            vertices[0].Color = topColor.ToArgb();

            vertices[1].X = GetPosition().X + GetSize().Width;
            vertices[1].Y = GetPosition().Y;
            vertices[1].Z = 0f;
            vertices[1].Rhw = 1f;
            vertices[1].Color = topColor.ToArgb();

            vertices[2].X = GetPosition().X;
            vertices[2].Y = GetPosition().Y + GetSize().Height;
            vertices[2].Z = 0f;
            vertices[2].Rhw = 1f;
            vertices[2].Color = bottomColor.ToArgb();

            vertices[3].X = GetPosition().X + GetSize().Width;
            vertices[3].Y = GetPosition().Y + GetSize().Height;
            vertices[3].Z = 0f;
            vertices[3].Rhw = 1f;
            vertices[3].Color = bottomColor.ToArgb();

            // The device format must match ColoredVertex before DrawUserPrimitives, because the
            // device reads the array using its current vertex format.
            SetVertexFormat(_device, GetVertexFormat());
            _device.DrawUserPrimitives<VertexData2.ColoredVertex>(SlimDX.Direct3D9.PrimitiveType.TriangleStrip, 2, vertices);
        }

        /// <summary>
        /// Draws the texture's top level through a sprite that is created and disposed on each
        /// call. The centre is half the texture size and the position adds that half size plus 1
        /// and 2, so the texture's top-left lands at the label position offset by (1, 2).
        /// </summary>
        private void DrawIcon()
        {
            SlimDX.Direct3D9.SurfaceDescription description = GetLevelDescription2(GetTexture(), 0);
            SlimDX.Direct3D9.Sprite sprite = new SlimDX.Direct3D9.Sprite(_device);
            try
            {
                BeginSprite(sprite, SlimDX.Direct3D9.SpriteFlags.AlphaBlend);
                sprite.Draw(GetTexture(),
                    new Vector3(description.Width / 2f, description.Height / 2f, 0f),
                    new Vector3(GetPosition().X + description.Width / 2f + 1f, GetPosition().Y + description.Height / 2f + 2f, 0f),
                    new Color4(1f, 1f, 1f, 1f));
                EndSprite(sprite);
            }
            finally
            {
                if (sprite != null) DisposeObject(sprite);
            }
        }

        /// <summary>
        /// Outlines the box as a strip of four lines through the corners: top-left, top-right,
        /// bottom-right, bottom-left. Vertex 4 repeats vertex 0 to close the rectangle.
        /// </summary>
        private void DrawBorder()
        {
            Color4 borderColor = new Color4(0.8f, 0f, 0f, 0f);
            VertexData2.ColoredVertex[] vertices = new VertexData2.ColoredVertex[5];
            int color = borderColor.ToArgb();

            vertices[0].X = GetPosition().X;
            vertices[0].Y = GetPosition().Y;
            vertices[0].Z = 0f;
            vertices[0].Rhw = 1f;
            vertices[0].Color = color;

            vertices[1].X = GetPosition().X + GetSize().Width;
            vertices[1].Y = GetPosition().Y;
            vertices[1].Z = 0f;
            vertices[1].Rhw = 1f;
            vertices[1].Color = color;

            vertices[2].X = GetPosition().X + GetSize().Width;
            vertices[2].Y = GetPosition().Y + GetSize().Height;
            vertices[2].Z = 0f;
            vertices[2].Rhw = 1f;
            vertices[2].Color = color;

            vertices[3].X = GetPosition().X;
            vertices[3].Y = GetPosition().Y + GetSize().Height;
            vertices[3].Z = 0f;
            vertices[3].Rhw = 1f;
            vertices[3].Color = color;

            vertices[4] = vertices[0];

            SetVertexFormat(_device, GetVertexFormat());
            _device.DrawUserPrimitives<VertexData2.ColoredVertex>(SlimDX.Direct3D9.PrimitiveType.LineStrip, 4, vertices);
        }

        public void Render()
        {
            Rectangle iconBounds = default(Rectangle);
            // With neither icon nor text there is nothing to draw, and the stored size is left
            // unchanged.
            if (GetTexture() == null && Text == null)
            {
                return;
            }
            if (GetTexture() != null)
            {
                SlimDX.Direct3D9.SurfaceDescription description = GetLevelDescription2(GetTexture(), 0);
                // The icon area is the level 0 texture size plus 2 in each dimension. It stays
                // empty (0x0) when there is no texture.
                iconBounds = new Rectangle((int)GetPosition().X, (int)GetPosition().Y, description.Width + 2, description.Height + 2);
            }
            // An icon-only label draws just the texture: no background, no border and no size
            // update.
            if (Text == null)
            {
                DrawIcon();
                return;
            }

            Rectangle textBounds;
            if (_textRenderer != null)
            {
                textBounds = MeasureText(GetPainterFont(_textRenderer), null, Text, SlimDX.Direct3D9.DrawTextFormat.Left);
            }
            else
            {
                textBounds = MeasureText(_d3dFont, null, Text, SlimDX.Direct3D9.DrawTextFormat.Left);
            }

            // Example: a 16x16 texture gives an 18x18 icon area, and with 60x14 text the box is
            // 18+60+10 = 88 wide and 18 high. The text starts at X+23 and, since (18-14)/2 = 2, at
            // Y+2. Without an icon the box is 70x24 and the text sits at X+5, Y+5. The halving is
            // integer division, and text taller than the icon gets a negative offset.
            int width = iconBounds.Width + textBounds.Width + 10;
            int height = iconBounds.Height == 0 ? textBounds.Height + 10 : iconBounds.Height;
            int textX = (int)GetPosition().X + iconBounds.Width + 5;
            int textY = (int)(GetPosition().Y + (height - textBounds.Height) / 2);
            SetSize(new SizeF((float)width, (float)height));

            // Blending by source alpha is turned on before the background and border so their
            // translucent colours mix with what is already on screen. It is switched off again
            // after the text.
            SetRenderStateBool(_device, SlimDX.Direct3D9.RenderState.AlphaBlendEnable, true);
            SetRenderStateInt(_device, SlimDX.Direct3D9.RenderState.SourceBlend, (int)SlimDX.Direct3D9.Blend.SourceAlpha);
            SetRenderStateInt(_device, SlimDX.Direct3D9.RenderState.DestinationBlend, (int)SlimDX.Direct3D9.Blend.InverseSourceAlpha);
            DrawBackground();
            DrawBorder();

            Color4 textColor;
            // Hovering only changes the text colour; the box and border look the same.
            if (IsHovered())
            {
                textColor = new Color4(0.9f, 0.5f, 0.9f, 0.5f);
            }
            else
            {
                textColor = new Color4(0.9f, 0.6f, 0.6f, 0.6f);
            }

            if (_textRenderer != null)
            {
                DrawPainterText(_textRenderer, Text, textX, textY, textColor);
            }
            else
            {
                DrawString3(_d3dFont, null, Text, textX, textY, textColor);
            }
            SetRenderStateBool(_device, SlimDX.Direct3D9.RenderState.AlphaBlendEnable, false);

            // The icon is drawn last so it sits over the background; its sprite applies its own
            // alpha-blend flag.
            if (GetTexture() != null)
            {
                DrawIcon();
            }
        }

        public bool IsHovered()
        {
            return _isHovered;
        }

        private void SetHovered(bool hovered)
        {
            _isHovered = hovered;
        }

        /// <summary>
        /// Frees the Direct3D font and the owned GDI font. The texture and the text renderer are
        /// left to whoever supplied them.
        /// </summary>
        public void Dispose()
        {
            if (_d3dFont != null)
            {
                DisposeComObject(_d3dFont);
            }
            if (_gdiFont != null)
            {
                DisposeFont(_gdiFont);
            }
            _device = null;
        }

        /// <summary>
        /// Bounds are inclusive on all four edges and use the size from the last Render or Text
        /// assignment. Until a Render runs, a label with an icon is still tested against its
        /// text-only size.
        /// </summary>
        public void UpdateHover(Point point)
        {
            SetHovered(
                point.X >= GetPosition().X &&
                point.X <= GetPosition().X + GetSize().Width &&
                point.Y >= GetPosition().Y &&
                point.Y <= GetPosition().Y + GetSize().Height);
        }

        /// <summary>
        /// Each static helper below casts its object arguments to a concrete type and forwards the
        /// call, so an argument of the wrong type throws InvalidCastException.
        /// </summary>
        internal static void DisposeObject(object obj)
        {
            ((System.IDisposable)(obj)).Dispose();
        }

        /// <summary>
        /// Callers here pass a null sprite, so measuring runs without a sprite.
        /// </summary>
        internal static Rectangle MeasureText(object font, object sprite, object text, SlimDX.Direct3D9.DrawTextFormat format)
        {
            return ((SlimDX.Direct3D9.Font)(font)).MeasureString(((SlimDX.Direct3D9.Sprite)(sprite)), ((string)(text)), format);
        }

        internal static object GetPainterFont(object renderer)
        {
            return ((DirectXText.TextRenderer)(renderer)).Font;
        }

        internal static void DisposeFont(object font)
        {
            ((System.Drawing.Font)(font)).Dispose();
        }

        internal static void DisposeComObject(object obj)
        {
            ((SlimDX.ComObject)(obj)).Dispose();
        }

        internal static SlimDX.Direct3D9.VertexFormat GetVertexFormat()
        {
            return VertexData2.ColoredVertex.GetFormat();
        }

        /// <summary>
        /// Sets the device's fixed-function vertex format that the following DrawUserPrimitives
        /// call reads the vertex array with.
        /// </summary>
        internal static void SetVertexFormat(object device, SlimDX.Direct3D9.VertexFormat format)
        {
            ((SlimDX.Direct3D9.Device)(device)).VertexFormat = format;
        }

        internal static SlimDX.Direct3D9.SurfaceDescription GetLevelDescription2(object texture, int level)
        {
            return ((SlimDX.Direct3D9.Texture)(texture)).GetLevelDescription(level);
        }

        internal static SlimDX.Result BeginSprite(object sprite, SlimDX.Direct3D9.SpriteFlags flags)
        {
            return ((SlimDX.Direct3D9.Sprite)(sprite)).Begin(flags);
        }

        internal static SlimDX.Result EndSprite(object sprite)
        {
            return ((SlimDX.Direct3D9.Sprite)(sprite)).End();
        }

        internal static SlimDX.Result SetRenderStateBool(object device, SlimDX.Direct3D9.RenderState state, bool value)
        {
            return ((SlimDX.Direct3D9.Device)(device)).SetRenderState(state, value);
        }

        internal static SlimDX.Result SetRenderStateInt(object device, SlimDX.Direct3D9.RenderState state, int value)
        {
            return ((SlimDX.Direct3D9.Device)(device)).SetRenderState(state, value);
        }

        internal static int DrawString3(object font, object sprite, object text, int x, int y, SlimDX.Color4 color)
        {
            return ((SlimDX.Direct3D9.Font)(font)).DrawString(((SlimDX.Direct3D9.Sprite)(sprite)), ((string)(text)), x, y, color);
        }

        internal static void DrawPainterText(object renderer, object text, int x, int y, SlimDX.Color4 color)
        {
            ((DirectXText.TextRenderer)(renderer)).DrawText(((string)(text)), x, y, color);
        }
    }
}

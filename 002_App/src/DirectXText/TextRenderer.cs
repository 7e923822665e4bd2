/*
 * Extends a render host with text drawing through a Direct3D9 font, factory methods for drawable
 * objects, and a copier that turns a System.Drawing bitmap into a texture. Reset drops any
 * existing font, lets the base reset run, then turns depth testing on, lighting off and culling
 * off, and builds a fresh 8-point font on the device. The draw methods read that font and draw
 * nothing while it is null. Each factory builds its object on the current device and passes it to
 * EnqueueJob before returning it.
 */
using System;
using System.Drawing;
using System.IO;
using SlimDX;
using SlimDX.Direct3D9;

namespace DirectXText
{
    public class TextRenderer : Core2.RenderHost
    {
        public object Tag = null;
        /// <summary>
        /// Replaced only inside this class, by Reset, because the property setter is private; null
        /// before Reset has built one.
        /// </summary>
        private SlimDX.Direct3D9.Font font;

        public TextRenderer(System.Windows.Forms.Control control)
            : base(control)
        {
        }

        public SlimDX.Direct3D9.Font Font
        {
            get { return font; }
            private set { font = value; }
        }

        protected override void Reset()
        {
            // The old font is told the device is lost and disposed before base.Reset runs; setting
            // it to null keeps the draw methods silent if building the new font below throws.
            if (this.Font != null)
            {
                this.Font.OnLostDevice();
                this.Font.Dispose();
                this.Font = null;
            }
            base.Reset();
            this.GetDevice().SetRenderState(RenderState.ZEnable, true);
            this.GetDevice().SetRenderState(RenderState.Lighting, false);
            this.GetDevice().SetRenderState(RenderState.CullMode, (int)Cull.None);
            // The GDI font only describes the face for the Direct3D font constructor, so the
            // finally block disposes it whether or not that constructor throws.
            System.Drawing.Font font = new System.Drawing.Font(Localization3.StringTable.GetFormatName(47930), 8f, System.Drawing.FontStyle.Regular);
            try
            {
                this.Font = new SlimDX.Direct3D9.Font(this.GetDevice(), font);
            }
            finally
            {
                if (font != null)
                {
                    font.Dispose();
                }
            }
        }

        public Geometry5.GaugeBar CreateLineBuffer()
        {
            Geometry5.GaugeBar gaugeBar = new Geometry5.GaugeBar(this.GetDevice());
            this.EnqueueJob(gaugeBar);
            return gaugeBar;
        }

        public Shaders.VertexBatcher CreateShaderProgram()
        {
            Shaders.VertexBatcher vertexBatcher = new Shaders.VertexBatcher(this.GetDevice());
            this.EnqueueJob(vertexBatcher);
            return vertexBatcher;
        }

        public Rendering5.VertexBatchRenderer CreateTextureHandle()
        {
            Rendering5.VertexBatchRenderer vertexBatchRenderer = new Rendering5.VertexBatchRenderer(this.GetDevice());
            this.EnqueueJob(vertexBatchRenderer);
            return vertexBatchRenderer;
        }

        public QuadRendering.QuadRenderer CreateBufferHandle()
        {
            QuadRendering.QuadRenderer quadRenderer = new QuadRendering.QuadRenderer(this.GetDevice());
            this.EnqueueJob(quadRenderer);
            return quadRenderer;
        }

        public GradientRendering.GradientQuadRenderer CreateEffectHandle()
        {
            GradientRendering.GradientQuadRenderer gradientQuadRenderer = new GradientRendering.GradientQuadRenderer(this.GetDevice());
            this.EnqueueJob(gradientQuadRenderer);
            return gradientQuadRenderer;
        }

        public Sprites.TextOverlay2 CreateSpriteHandle()
        {
            // Unlike the earlier factories, the overlay types also receive this renderer alongside
            // the device.
            Sprites.TextOverlay2 textOverlay = new Sprites.TextOverlay2(this.GetDevice(), this);
            this.EnqueueJob(textOverlay);
            return textOverlay;
        }

        public TextOverlay.OverlayLabel CreateLineHandle()
        {
            TextOverlay.OverlayLabel overlayLabel = new TextOverlay.OverlayLabel(this.GetDevice(), this);
            this.EnqueueJob(overlayLabel);
            return overlayLabel;
        }

        public Direct3DOverlay.TextOverlay2 CreateMeshHandle()
        {
            Direct3DOverlay.TextOverlay2 textOverlay = new Direct3DOverlay.TextOverlay2(this.GetDevice(), this);
            this.EnqueueJob(textOverlay);
            return textOverlay;
        }

        public Models2.OverlayLabel CreateModelHandle()
        {
            Models2.OverlayLabel overlayLabel = new Models2.OverlayLabel(this.GetDevice(), this);
            this.EnqueueJob(overlayLabel);
            return overlayLabel;
        }

        public Texture CreateTextureFromBitmap(Bitmap bitmap)
        {
            // One mip level, 32-bit A8R8G8B8 in the managed pool, sized to match the bitmap
            // exactly.
            Texture texture = new Texture(this.GetDevice(), bitmap.Width, bitmap.Height, 1, Usage.None, Format.A8R8G8B8, Pool.Managed);
            Surface surface = texture.GetSurfaceLevel(0);
            try
            {
                SlimDX.DataRectangle data = surface.LockRectangle(LockFlags.None);
                try
                {
                    // Iterate through each pixel in the image.
                    for (int y = 0; y < bitmap.Height; y++)
                    {
                        for (int x = 0; x < bitmap.Width; x++)
                        {
                            System.Drawing.Color pixel = bitmap.GetPixel(x, y);
                            // ToArgb packs the colour as 0xAARRGGBB; on a little-endian machine
                            // BitConverter yields the bytes B, G, R, A, which is the memory order
                            // A8R8G8B8 uses.
                            byte[] pixelValue = BitConverter.GetBytes(pixel.ToArgb());

                            // Rows are addressed by Pitch rather than width times four because the
                            // locked surface may pad each row; for x=3, y=2 and a pitch of 64 this
                            // seeks to byte 140.
                            data.Data.Seek(y * data.Pitch + x * 4, SeekOrigin.Begin);
                            data.Data.Write(pixelValue, 0, 4);
                        }
                    }
                }
                finally
                {
                    // Unlock the surface.
                    surface.UnlockRectangle();
                }
            }
            finally
            {
                surface.Dispose();
            }
            // The caller owns the returned texture; only the surface-level reference is released
            // here.
            return texture;
        }

        public void DrawText(string text, int x, int y, Color4 color)
        {
            if (this.Font != null)
            {
                // Passing no sprite lets the font draw by itself, with x and y as the top-left
                // position in pixels.
                this.Font.DrawString(null, text, x, y, color);
            }
        }

        public void DrawTextInRectangle(string text, Rectangle rectangle, Color4 color)
        {
            if (this.Font != null)
            {
                // DrawTextFormat.None gives default layout, with the text aligned to the
                // rectangle's top-left.
                this.Font.DrawString(null, text, rectangle, DrawTextFormat.None, color);
            }
        }
    }
}

// A stand-in for the SlimDX Direct3D 9 library: fonts, sprites, textures and surfaces. They accept
// data and keep it (a texture holds its pixels, a font measures text through GDI+); nothing is
// drawn.
using System;
using System.Drawing;

namespace SlimDX.Direct3D9
{
    public class Font : ComObject
    {
        readonly System.Drawing.Font description;

        /// <summary>The GDI font only describes the new font; the caller may dispose it afterwards.</summary>
        public Font(Device device, System.Drawing.Font font)
        {
            description = (System.Drawing.Font)font.Clone();
        }

        /// <summary>The rectangle the text takes, placed at the origin.</summary>
        public Rectangle MeasureString(Sprite sprite, string text, DrawTextFormat format)
        {
            if (string.IsNullOrEmpty(text))
                return Rectangle.Empty;
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                SizeF size = graphics.MeasureString(text, description);
                return new Rectangle(0, 0, (int)Math.Ceiling(size.Width), (int)Math.Ceiling(size.Height));
            }
        }

        /// <summary>Returns the height of the text, as Direct3D does; nothing is drawn.</summary>
        public int DrawString(Sprite sprite, string text, int x, int y, Color4 color) => MeasureString(sprite, text, DrawTextFormat.None).Height;

        public int DrawString(Sprite sprite, string text, int x, int y, int color) => MeasureString(sprite, text, DrawTextFormat.None).Height;

        public int DrawString(Sprite sprite, string text, Rectangle rect, DrawTextFormat format, Color4 color) => MeasureString(sprite, text, format).Height;

        public void OnLostDevice()
        {
        }

        protected override void Dispose(bool disposing)
        {
            description.Dispose();
        }
    }

    public class Sprite : ComObject
    {
        public Sprite(Device device)
        {
        }

        public Result Begin(SpriteFlags flags) => ResultCode.Success;

        public Result Draw(Texture texture, Vector3 center, Vector3 position, Color4 color) => ResultCode.Success;

        public Result End() => ResultCode.Success;
    }

    public struct SurfaceDescription
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public Format Format { get; set; }
    }

    /// <summary>A texture whose levels hold their pixels, four bytes each.</summary>
    public class Texture : ComObject
    {
        readonly Surface[] levels;

        public Texture(Device device, int width, int height, int levelCount, Usage usage, Format format, Pool pool)
        {
            levels = new Surface[Math.Max(levelCount, 1)];
            for (int level = 0; level < levels.Length; level++)
                levels[level] = new Surface(new SurfaceDescription { Width = Math.Max(width >> level, 1), Height = Math.Max(height >> level, 1), Format = format });
        }

        public Surface GetSurfaceLevel(int level) => levels[level];

        public SurfaceDescription GetLevelDescription(int level) => levels[level].Description;
    }

    public class Surface : ComObject
    {
        readonly byte[] pixels;

        internal Surface(SurfaceDescription description)
        {
            Description = description;
            pixels = new byte[description.Width * description.Height * 4];
        }

        public SurfaceDescription Description { get; }

        public DataRectangle LockRectangle(LockFlags flags) => new DataRectangle(Description.Width * 4, new DataStream(pixels));

        public Result UnlockRectangle() => ResultCode.Success;
    }
}

/*
 * Holds a string, a bounding rectangle and a color. Each Render passes their current values to the
 * TextRenderer to draw the text inside that rectangle. The device is only stored and is released
 * on Dispose, and the TextRenderer is not disposed here.
 */
using System;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using DirectXText;
using RenderJobs;

namespace Sprites
{
    public class TextOverlay2 : IRenderable, IDisposable
    {
        Device device;
        readonly TextRenderer textRenderer;
        Rectangle bounds;
        Color4 color;
        string text;

        public TextOverlay2(Device device, TextRenderer textRenderer)
        {
            this.device = device;
            this.textRenderer = textRenderer;
        }

        public Rectangle GetBounds() => bounds;

        public void SetBounds(Rectangle value) => bounds = value;

        public Color4 GetColor() => color;

        public void SetColor(Color4 value) => color = value;

        public string Text
        {
            get => text;
            set => text = value;
        }

        public void Render()
        {
            // Reads the values at draw time, so changes made between frames show on the next
            // Render.
            textRenderer.DrawTextInRectangle(Text, GetBounds(), GetColor());
        }

        public void Dispose()
        {
            device = null;
        }
    }
}

/*
 * Draws a screen-space text box with Direct3D 9: a vertically shaded rectangle, a dark outline, an
 * optional grid, and text through a shared text renderer. Callers set the location, anchor,
 * colours, text and flags, then call Render each frame. Render first derives the box size from the
 * anchor, and the drawing helpers read that stored size, so they must run only after it. The
 * overlay owns and disposes the fonts given to it, but leaves the text renderer alone.
 */
using System;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;

namespace Direct3DOverlay {
    public class TextOverlay2 : RenderJobs.IRenderable, IDisposable {
        private Device device;

        private SlimDX.Direct3D9.Font d3dFont;

        private readonly DirectXText.TextRenderer textRenderer;

        private System.Drawing.Font font;

        private string title;

        private string text;

        private PointF location;

        private SizeF size;

        private bool blendEnabled;

        private int segmentCount;

        private bool dirty;

        private bool visible;

        private PointF anchor;

        private Color4 borderColor;

        private Color4 shadowColor;

        private Color4 foreColor;

        /// <summary>
        /// Both flags start false, so the grid is off until the dirty flag and a positive segment
        /// count are set.
        /// </summary>
        public TextOverlay2(Device device, DirectXText.TextRenderer textRenderer) {
            this.device = device;
            this.textRenderer = textRenderer;
            SetBlendEnabled(false);
            SetDirty(false);
        }

        public string Title {
            get => title;
            set => title = value;
        }

        public string Text {
            get => text;
            set => text = value;
        }

        public PointF GetLocation() => location;

        public void SetLocation(PointF value) => location = value;

        private SizeF GetSize() => size;

        private void SetSize(SizeF value) => size = value;

        public bool GetBlendEnabled() => blendEnabled;

        public void SetBlendEnabled(bool value) => blendEnabled = value;

        public int GetSegmentCount() => segmentCount;

        public void SetSegmentCount(int value) => segmentCount = value;

        public bool GetDirty() => dirty;

        public void SetDirty(bool value) => dirty = value;

        public bool GetVisible() => visible;

        public void SetVisible(bool value) => visible = value;

        public PointF GetAnchor() => anchor;

        public void SetAnchor(PointF value) => anchor = value;

        public System.Drawing.Font Font {
            get {
                return font;
            }

            // The overlay takes ownership: the font it replaces is disposed, and a new device font
            // is built from the new one. Assigning the font already held does nothing, which
            // avoids disposing a font still in use.
            set {
                if (font == value) {
                    return;
                }

                if (font != null) {
                    font.Dispose();
                }

                font = value;

                if (d3dFont != null) {
                    d3dFont.Dispose();
                }

                d3dFont = new SlimDX.Direct3D9.Font(device, font);
            }
        }

        public Color4 GetBorderColor() => borderColor;

        public void SetBorderColor(Color4 value) => borderColor = value;

        public Color4 GetShadowColor() => shadowColor;

        public void SetShadowColor(Color4 value) => shadowColor = value;

        public Color4 ForeColor {
            get => foreColor;
            set => foreColor = value;
        }

        /// <summary>
        /// Four vertices in the order top-left, top-right, bottom-left, bottom-right form a
        /// two-triangle strip covering the box. The top pair uses the border colour and the bottom
        /// pair the shadow colour, so the fill blends vertically between them.
        /// </summary>
        private void DrawBackground() {
            var top = GetBorderColor();
            var bottom = GetShadowColor();
            var vertices = new VertexData2.ColoredVertex[4];

            vertices[0].X = GetLocation().X;
            vertices[0].Y = GetLocation().Y;
            vertices[0].Z = 0f;
            // Z of 0 and Rhw of 1 give screen coordinates in pixels, matching how the location and
            // size are used.
            vertices[0].Rhw = 1f;
            vertices[0].Color = top.ToArgb();

            vertices[1].X = GetLocation().X + GetSize().Width;
            vertices[1].Y = GetLocation().Y;
            vertices[1].Z = 0f;
            vertices[1].Rhw = 1f;
            vertices[1].Color = top.ToArgb();

            vertices[2].X = GetLocation().X;
            vertices[2].Y = GetLocation().Y + GetSize().Height;
            vertices[2].Z = 0f;
            vertices[2].Rhw = 1f;
            vertices[2].Color = bottom.ToArgb();

            vertices[3].X = GetLocation().X + GetSize().Width;
            vertices[3].Y = GetLocation().Y + GetSize().Height;
            vertices[3].Z = 0f;
            vertices[3].Rhw = 1f;
            vertices[3].Color = bottom.ToArgb();

            device.VertexFormat = VertexData2.ColoredVertex.GetFormat();
            device.DrawUserPrimitives<VertexData2.ColoredVertex>(PrimitiveType.TriangleStrip, 2, vertices);
        }

        private void DrawFrame() {
            // Five vertices drawn as a four-segment line strip outline the box; the fifth repeats
            // the first to close the loop.
            var border = new VertexData2.ColoredVertex[5];
            // Color4 takes alpha first, so this is black at 80 percent opacity.
            var frameColor = new Color4(0.8f, 0f, 0f, 0f);
            int color = frameColor.ToArgb();

            border[0].X = GetLocation().X;
            border[0].Y = GetLocation().Y;
            border[0].Z = 0f;
            border[0].Rhw = 1f;
            border[0].Color = color;

            border[1].X = GetLocation().X + GetSize().Width;
            border[1].Y = GetLocation().Y;
            border[1].Z = 0f;
            border[1].Rhw = 1f;
            border[1].Color = color;

            border[2].X = GetLocation().X + GetSize().Width;
            border[2].Y = GetLocation().Y + GetSize().Height;
            border[2].Z = 0f;
            border[2].Rhw = 1f;
            border[2].Color = color;

            border[3].X = GetLocation().X;
            border[3].Y = GetLocation().Y + GetSize().Height;
            border[3].Z = 0f;
            border[3].Rhw = 1f;
            border[3].Color = color;

            border[4] = border[0];

            device.VertexFormat = VertexData2.ColoredVertex.GetFormat();
            device.DrawUserPrimitives<VertexData2.ColoredVertex>(PrimitiveType.LineStrip, 4, border);

            // The grid is drawn only when the dirty flag is set and there is at least one segment.
            if (!GetDirty() || GetSegmentCount() <= 0) {
                return;
            }

            // Segments split the width into equal columns, and segmentCount - 1 vertical lines
            // separate them. A fixed 7 horizontal lines split the height into 8 rows. Each line
            // needs two vertices, so 7 lines add 14.
            int columnLines = GetSegmentCount() - 1;
            var lines = new VertexData2.ColoredVertex[columnLines * 2 + 14];
            SizeF area = GetSize();
            // Example: a width of 200 with 4 segments gives columns 50 wide, so 3 vertical lines
            // at offsets 50, 100 and 150, and 3 * 2 + 14 = 20 vertices.
            float columnWidth = area.Width / GetSegmentCount();
            var gridColor = new Color4(1f, 0.4f, 0.4f, 0.4f);

            for (int i = 1; i <= columnLines; i++) {
                var start = default(VertexData2.ColoredVertex);
                start.Color = gridColor.ToArgb();
                start.X = GetLocation().X + columnWidth * i;
                start.Y = GetLocation().Y;
                start.Z = 0f;
                start.Rhw = 1f;
                lines[(i - 1) * 2] = start;

                var end = default(VertexData2.ColoredVertex);
                end.Color = gridColor.ToArgb();
                end.X = GetLocation().X + columnWidth * i;
                end.Y = GetLocation().Y + area.Height;
                end.Z = 0f;
                end.Rhw = 1f;
                lines[(i - 1) * 2 + 1] = end;
            }

            // Rows are measured up from the bottom edge. With a height of 80, the lines sit 10, 20
            // and so on up to 70 above it.
            float rowHeight = area.Height / 8f;
            // Horizontal-line vertices are stored after the vertical ones, starting here.
            int offset = columnLines * 2;

            for (int i = 1; i <= 7; i++) {
                var start = default(VertexData2.ColoredVertex);
                start.Color = gridColor.ToArgb();
                start.X = GetLocation().X;
                start.Y = GetLocation().Y + area.Height - rowHeight * i;
                start.Z = 0f;
                start.Rhw = 1f;
                lines[offset + (i - 1) * 2] = start;

                var end = default(VertexData2.ColoredVertex);
                end.Color = gridColor.ToArgb();
                end.X = GetLocation().X + area.Width;
                end.Y = GetLocation().Y + area.Height - rowHeight * i;
                end.Z = 0f;
                end.Rhw = 1f;
                lines[offset + (i - 1) * 2 + 1] = end;
            }

            device.VertexFormat = VertexData2.ColoredVertex.GetFormat();
            // A line list takes one primitive per vertex pair, so the count is vertical lines plus
            // 7.
            device.DrawUserPrimitives<VertexData2.ColoredVertex>(PrimitiveType.LineList, columnLines + 7, lines);
        }

        public void Render() {
            // Source-alpha and inverse-source-alpha blending weights each new pixel by its alpha
            // and the existing pixel by one minus that alpha.
            device.SetRenderState(RenderState.AlphaBlendEnable, !GetBlendEnabled());
            device.SetRenderState(RenderState.SourceBlend, (int)Blend.SourceAlpha);
            device.SetRenderState(RenderState.DestinationBlend, (int)Blend.InverseSourceAlpha);

            // Size is recomputed every frame as anchor minus location, so the anchor acts as the
            // opposite corner. An anchor left of or above the location gives a negative width or
            // height.
            SetSize(new SizeF(GetAnchor().X - GetLocation().X, GetAnchor().Y - GetLocation().Y));

            DrawBackground();
            DrawFrame();

            // Background and frame are still drawn when there is no text.
            if (Text == null) {
                return;
            }

            var color = ForeColor;

            if (!GetVisible()) {
                // The text rectangle is inset 5 pixels from each edge, so it is 10 pixels narrower
                // and shorter than the box.
                var bounds = new Rectangle((int)GetLocation().X + 5, (int)GetLocation().Y + 5, (int)GetSize().Width - 10, (int)GetSize().Height - 10);
                textRenderer.DrawTextInRectangle(Text, bounds, color);
            } else {
                textRenderer.DrawText(Text, (int)GetLocation().X + 5, (int)GetLocation().Y + 5, color);
            }

            // Blending is switched off again so that later drawing on the shared device is not
            // blended.
            device.SetRenderState(RenderState.AlphaBlendEnable, false);
        }

        public void Dispose() {
            if (d3dFont != null) {
                d3dFont.Dispose();
            }

            if (font != null) {
                font.Dispose();
            }

            // Dropping the device reference ends the overlay's use of it. The device itself is not
            // disposed here.
            device = null;
        }
    }
}

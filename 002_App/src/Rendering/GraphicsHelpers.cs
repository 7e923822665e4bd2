/*
 * Static GDI+ helpers for drawing inset rounded-rectangle borders and fills, painting a two-tone
 * bevelled border from colour ramps, blending and lightening colours, mapping between a nine-way
 * cell alignment and a StringFormat's two alignment axes, converting images to and from byte
 * arrays, and clamping or rounding sizes. Most public methods take untyped object parameters and
 * pass them to small internal wrappers that cast back to Graphics, Pen, Brush, StringFormat or
 * Image, so an argument of the wrong type fails with an InvalidCastException inside the wrapper.
 * DrawGradientBorder builds its per-line colours with InterpolateColors. GetEdgeFlags and
 * ApplyTextAlignment are mirror mappings built on the alignment predicates. No fields are kept, so
 * each call works only on its arguments.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.IO;
using System.Runtime.CompilerServices;
using Math = System.Math;
using System.Drawing.Imaging;
using Geometry;
using GraphicsScopes;
using System.Windows.Forms;

namespace Rendering
{
    /// <summary>
    /// Holds no state; every member is static and acts only on what it is passed.
    /// </summary>
    public static class GraphicsHelpers
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawBorderPath(object graphics, RoundedRectangle shape, object pen)
        {
            // The pen width is truncated to an int, so a 2.5 pen counts as 2, and the checked
            // arithmetic throws OverflowException rather than wrapping.
            int penWidth = checked((int)GetPenWidth(pen));
            // The path is moved in by half the pen width on the top and left and shrunk by the
            // full width, so the stroke stays inside the original bounds; for example, bounds
            // (10,10,100,50) with a 4-wide pen become (12,12,96,46).
            var innerBounds = new Rectangle(checked(shape.Bounds.X + penWidth / 2), checked(shape.Bounds.Y + penWidth / 2), checked(shape.Bounds.Width - penWidth), checked(shape.Bounds.Height - penWidth));
            // The original RadiusRatio is reused for the smaller rectangle.
            var innerShape = new RoundedRectangle(innerBounds, shape.RadiusRatio);
            using (GraphicsPath path = innerShape.CreatePath())
            {
                DrawGraphicsPath(graphics, pen, path);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FillInteriorRegion(object graphics, RoundedRectangle shape, object brush)
        {
            // The origin stays put while width and height each lose one, so the fill stops one
            // pixel short on the right and bottom; (0,0,20,10) becomes (0,0,19,9).
            var innerBounds = new Rectangle(shape.Bounds.X, shape.Bounds.Y, checked(shape.Bounds.Width - 1), checked(shape.Bounds.Height - 1));
            var innerShape = new RoundedRectangle(innerBounds, shape.RadiusRatio);

            // The path is turned into a Region and that region is filled; the using blocks dispose
            // both once the fill returns.
            using (GraphicsPath path = innerShape.CreatePath())
            using (Region region = new Region(path))
            {
                FillRegionWithBrush(graphics, brush, region);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawGradientBorder(object graphics, Rectangle bounds, Color baseColor, Color topLeftColor, Color bottomRightColor, int topLeftWidth, int bottomRightWidth, GradientDirection direction)
        {
            Color firstColor, secondColor;
            int firstWidth, secondWidth;

            // Any direction other than Vertical lets the top-left colour and width paint the top
            // and left edges and the bottom-right pair paint the bottom and right; Vertical swaps
            // the two pairs.
            if (direction != GradientDirection.Vertical)
            {
                firstColor = topLeftColor;
                firstWidth = topLeftWidth;
                secondColor = bottomRightColor;
                secondWidth = bottomRightWidth;
            }
            else
            {
                firstColor = bottomRightColor;
                firstWidth = bottomRightWidth;
                secondColor = topLeftColor;
                secondWidth = topLeftWidth;
            }

            // The ramp runs from baseColor at index 0 to the edge colour at the end, and its
            // length equals the border width; InterpolateColors throws for a width below 2.
            var firstColors = (Color[])InterpolateColorsBoxed(baseColor, firstColor, firstWidth);

            // The starting colour only gives the pen a value, since it is replaced on every pass;
            // the using block disposes the pen after the loop.
            using (Pen firstPen = new Pen(firstColors[0]))
            {
                int index = 0;

                while (index < firstColors.Length)
                {
                    SetPenColor(firstPen, firstColors[firstColors.Length - (index + 1)]);
                    // Each pass draws the top row and the left column one pixel further in; end
                    // points use Right-(index+1) and Bottom-(index+1) because Rectangle.Right and
                    // Bottom lie just outside the rectangle.
                    DrawLineSegment(graphics, firstPen, bounds.Left + index, bounds.Top + index, bounds.Right - (index + 1), bounds.Top + index);
                    DrawLineSegment(graphics, firstPen, bounds.Left + index, bounds.Top + index, bounds.Left + index, bounds.Bottom - (index + 1));
                    index++;
                }
            }

            var secondColors = (Color[])InterpolateColorsBoxed(baseColor, secondColor, secondWidth);

            using (Pen secondPen = new Pen(secondColors[0]))
            {
                int index = 0;

                while (index < secondColors.Length)
                {
                    // The second ramp is also reversed, so the outer bottom and right lines carry
                    // the second edge colour.
                    SetPenColor(secondPen, secondColors[secondColors.Length - (index + 1)]);
                    // The bottom row and right column start at the last pixel inside the bounds
                    // and move one pixel inward per pass, meeting the first loop's lines at the
                    // corners.
                    DrawLineSegment(graphics, secondPen, bounds.Left + index, bounds.Bottom - (index + 1), bounds.Right - (index + 1), bounds.Bottom - (index + 1));
                    DrawLineSegment(graphics, secondPen, bounds.Right - (index + 1), bounds.Top + index, bounds.Right - (index + 1), bounds.Bottom - (index + 1));
                    index++;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Color[] InterpolateColors(Color startColor, Color endColor, int count)
        {
            Color[] colors;
            float alphaStep, redStep, greenStep, blueStep;
            int index;

            // Fewer than two slots cannot hold both end colours, so count must be at least 2.
            if (count < 2)
            {
                throw new ArgumentException(Localization3.StringTable.GetFormatName(206572));
            }

            colors = new Color[count];
            colors[0] = startColor;
            // Both ends are stored directly, so the first and last entries are exactly the given
            // colours, whatever the float steps produce.
            colors[colors.Length - 1] = endColor;
            // Each channel's step is its difference divided by count; for a red channel going from
            // 0 to 255 with count 3 the step is 85, so colors[1].R is 85 and colors[2] is
            // endColor.
            alphaStep = (float)checked(endColor.A - startColor.A) / (float)count;
            redStep = (float)checked(endColor.R - startColor.R) / (float)count;
            greenStep = (float)checked(endColor.G - startColor.G) / (float)count;
            blueStep = (float)checked(endColor.B - startColor.B) / (float)count;
            index = 1;

            while (index < colors.Length - 1)
            {
                // Float products are truncated toward zero by the int casts. Inside checked, a
                // float-to-int cast out of range would throw instead of wrapping.
                colors[index] = checked(ColorFromArgb((int)(startColor.A + alphaStep * index), (int)(startColor.R + redStep * index), (int)(startColor.G + greenStep * index), (int)(startColor.B + blueStep * index)));
                index++;
            }

            return colors;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Color MidpointColor(Color a, Color b)
        {
            // A three-entry ramp has one interior entry, which is returned; for a channel going
            // from 0 to 255 it is 85.
            var colors = (Color[])InterpolateColorsBoxed(a, b, 3);
            return colors[1];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Color AdjustColorBrightness(Color color, float amount)
        {
            // Zero returns the colour unchanged before the range check runs.
            if (amount == 0f)
            {
                return color;
            }

            // Amounts are limited to the range -1 to 1, where -1 darkens fully and +1 lightens
            // fully.
            if (amount > 1f || amount < -1f)
            {
                throw new ArgumentException(Localization3.StringTable.GetFormatName(206668), Localization3.StringTable.GetFormatName(206720));
            }

            float redStep, greenStep, blueStep;

            // Darkening scales by the channel's own value and lightening by its distance to 255,
            // so each channel moves the given fraction of the way toward 0 or 255; R=100 with
            // amount 0.5 gives step 1.55, an offset of 77, and R=177.
            if (amount < 0f)
            {
                redStep = color.R / 100f;
                greenStep = color.G / 100f;
                blueStep = color.B / 100f;
            }
            else
            {
                redStep = checked(255 - color.R) / 100f;
                greenStep = checked(255 - color.G) / 100f;
                blueStep = checked(255 - color.B) / 100f;
            }

            // The int cast truncates, so results can fall a unit short of the exact fraction.
            int red = checked(color.R + (int)(redStep * amount * 100f));
            int green = checked(color.G + (int)(greenStep * amount * 100f));
            int blue = checked(color.B + (int)(blueStep * amount * 100f));

            // The clamps keep every channel in 0 to 255, because Color.FromArgb throws
            // ArgumentException outside that range.
            if (red > 255)
            {
                red = 255;
            }
            else if (red < 0)
            {
                red = 0;
            }

            if (green > 255)
            {
                green = 255;
            }
            else if (green < 0)
            {
                green = 0;
            }

            if (blue > 255)
            {
                blue = 255;
            }
            else if (blue < 0)
            {
                blue = 0;
            }

            // Alpha is passed through untouched; only red, green and blue change.
            return ColorFromArgb(color.A, red, green, blue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CellAlignment GetEdgeFlags(object format)
        {
            // Checks run bottom row first, then top, then middle. Center/Center and any unlisted
            // StringAlignment values fall through to MiddleCenter.
            if (IsBottomAlignedCheck(format) && IsLeftAlignedCheck(format))
            {
                return CellAlignment.BottomLeft;
            }

            if (IsBottomAlignedCheck(format) && IsRightAlignedCheck(format))
            {
                return CellAlignment.BottomRight;
            }

            if (IsBottomAlignedCheck(format) && IsHorizontallyCenteredCheck(format))
            {
                return CellAlignment.BottomCenter;
            }

            if (IsTopAlignedCheck(format) && IsLeftAlignedCheck(format))
            {
                return CellAlignment.TopLeft;
            }

            if (IsTopAlignedCheck(format) && IsRightAlignedCheck(format))
            {
                return CellAlignment.TopRight;
            }

            if (IsTopAlignedCheck(format) && IsHorizontallyCenteredCheck(format))
            {
                return CellAlignment.TopCenter;
            }

            if (IsVerticallyCenteredCheck(format) && IsLeftAlignedCheck(format))
            {
                return CellAlignment.MiddleLeft;
            }

            if (IsVerticallyCenteredCheck(format) && IsRightAlignedCheck(format))
            {
                return CellAlignment.MiddleRight;
            }

            return CellAlignment.MiddleCenter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ApplyTextAlignment(CellAlignment alignment, object format)
        {
            // Bottom-row values map to LineAlignment Far, middle-row values to Center, and
            // everything else, including the top row, to Near. This mirrors GetEdgeFlags, so a
            // value passed through both comes back unchanged.
            if (IsWideEdgeCheck(alignment))
            {
                SetVerticalAlignment(format, StringAlignment.Far);
            }
            else if (IsMidEdgeCheck(alignment))
            {
                SetVerticalAlignment(format, StringAlignment.Center);
            }
            else
            {
                SetVerticalAlignment(format, StringAlignment.Near);
            }

            // Right-column values map to Alignment Far, centre-column values to Center, and all
            // others to Near.
            if (IsCornerEdgeCheck(alignment))
            {
                SetHorizontalAlignment(format, StringAlignment.Far);
            }
            else if (IsCenterEdgeCheck(alignment))
            {
                SetHorizontalAlignment(format, StringAlignment.Center);
            }
            else
            {
                SetHorizontalAlignment(format, StringAlignment.Near);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsWideEdge(CellAlignment a)
        {
            // True only for the three bottom-row values.
            return a == CellAlignment.BottomCenter ||
                   a == CellAlignment.BottomLeft ||
                   a == CellAlignment.BottomRight;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNarrowEdge(CellAlignment a)
        {
            // True only for the three top-row values.
            return a == CellAlignment.TopCenter ||
                   a == CellAlignment.TopLeft ||
                   a == CellAlignment.TopRight;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsMidEdge(CellAlignment a)
        {
            // True only for the three middle-row values.
            return a == CellAlignment.MiddleCenter ||
                   a == CellAlignment.MiddleLeft ||
                   a == CellAlignment.MiddleRight;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsCenterEdge(CellAlignment a)
        {
            // True only for the three centre-column values.
            return a == CellAlignment.BottomCenter ||
                   a == CellAlignment.MiddleCenter ||
                   a == CellAlignment.TopCenter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsInnerEdge(CellAlignment a)
        {
            // True only for the three left-column values.
            return a == CellAlignment.BottomLeft ||
                   a == CellAlignment.MiddleLeft ||
                   a == CellAlignment.TopLeft;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsCornerEdge(CellAlignment a)
        {
            // True only for the three right-column values.
            return a == CellAlignment.BottomRight ||
                   a == CellAlignment.MiddleRight ||
                   a == CellAlignment.TopRight;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsBottomAligned(object a)
        {
            // For LineAlignment, Far is the bottom of the layout rectangle.
            return GetVerticalAlignment(a) == StringAlignment.Far;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsTopAligned(object a)
        {
            return GetVerticalAlignment(a) == StringAlignment.Near;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsVerticallyCentered(object a)
        {
            return GetVerticalAlignment(a) == StringAlignment.Center;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsHorizontallyCentered(object a)
        {
            return GetHorizontalAlignment(a) == StringAlignment.Center;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsLeftAligned(object a)
        {
            // Near and Far follow the enum, not the screen: with
            // StringFormatFlags.DirectionRightToLeft, Near text sits on the right.
            return GetHorizontalAlignment(a) == StringAlignment.Near;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsRightAligned(object a)
        {
            return GetHorizontalAlignment(a) == StringAlignment.Far;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] ImageToBytes(object image, object format)
        {
            byte[] bytes;

            // A null image yields an empty array, never null.
            if (image != null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    // The image is encoded in the given ImageFormat, and ToArray copies the
                    // written bytes out before the stream is disposed.
                    SaveImage(image, stream, format);
                    bytes = (byte[])ToMemoryArray(stream);
                }
            }
            else
            {
                bytes = new byte[0];
            }

            return bytes;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Image BytesToImage(object data)
        {
            Image image;

            // Null or empty data returns null. Data that is not an array fails its cast with an
            // InvalidCastException.
            if (data != null && ((Array)data).Length != 0)
            {
                // The stream stays open for the life of the image, because GDI+ may read from it
                // again when the image is drawn or saved.
                var stream = new MemoryStream((byte[])data);
                // Image.FromStream throws ArgumentException when the bytes are not a readable
                // image.
                image = (Image)LoadImageFromStream(stream);
            }
            else
            {
                image = null;
            }

            return image;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SizeF ClampSize(SizeF size, SizeF minimum, SizeF maximum)
        {
            // A minimum or maximum of zero or less means that axis has no limit.
            if (minimum.Width > 0)
            {
                if (size.Width < minimum.Width)
                {
                    size.Width = minimum.Width;
                }
            }

            if (minimum.Height > 0)
            {
                if (size.Height < minimum.Height)
                {
                    size.Height = minimum.Height;
                }
            }

            // Maximums are applied after minimums, so the maximum wins when they conflict; width
            // 50 with minimum 80 and maximum 60 becomes 80, then 60.
            if (maximum.Width > 0)
            {
                if (size.Width > maximum.Width)
                {
                    size.Width = maximum.Width;
                }
            }

            if (maximum.Height > 0)
            {
                if (size.Height > maximum.Height)
                {
                    size.Height = maximum.Height;
                }
            }

            return size;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Size ToRoundedSize(SizeF a)
        {
            // Each dimension rounds up, so 10.1 becomes 11 and -2.5 becomes -2; values outside the
            // int range throw OverflowException under checked.
            return checked(new Size(
                (int)CeilingValue(a.Width),
                (int)CeilingValue(a.Height)));
        }

        /// <summary>
        /// Returns the float width; DrawBorderPath truncates it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float GetPenWidth(object a) => ((Pen)a).Width;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawGraphicsPath(object a, object b, object c) => ((Graphics)a).DrawPath((Pen)b, (GraphicsPath)c);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void FillRegionWithBrush(object a, object b, object c) => ((Graphics)a).FillRegion((Brush)b, (Region)c);

        /// <summary>
        /// Returns the Color[] as object, so callers cast it back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InterpolateColorsBoxed(Color a, Color b, int c) => InterpolateColors(a, b, c);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPenColor(object a, Color b) => ((Pen)a).Color = b;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawLineSegment(object a, object b, int c, int d, int e, int f) => ((Graphics)a).DrawLine((Pen)b, c, d, e, f);

        /// <summary>
        /// Throws InvalidCastException if the object does not implement IDisposable.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object a) => ((IDisposable)a).Dispose();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color ColorFromArgb(int a, int b, int c, int d) => Color.FromArgb(a, b, c, d);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsBottomAlignedCheck(object a) => IsBottomAligned(a);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsLeftAlignedCheck(object a) => IsLeftAligned(a);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsRightAlignedCheck(object a) => IsRightAligned(a);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsHorizontallyCenteredCheck(object a) => IsHorizontallyCentered(a);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsTopAlignedCheck(object a) => IsTopAligned(a);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsVerticallyCenteredCheck(object a) => IsVerticallyCentered(a);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsWideEdgeCheck(CellAlignment a) => IsWideEdge(a);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetVerticalAlignment(object a, StringAlignment b) => ((StringFormat)a).LineAlignment = b;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsMidEdgeCheck(CellAlignment a) => IsMidEdge(a);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsCornerEdgeCheck(CellAlignment a) => IsCornerEdge(a);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetHorizontalAlignment(object a, StringAlignment b) => ((StringFormat)a).Alignment = b;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsCenterEdgeCheck(CellAlignment a) => IsCenterEdge(a);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static StringAlignment GetVerticalAlignment(object a) => ((StringFormat)a).LineAlignment;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static StringAlignment GetHorizontalAlignment(object a) => ((StringFormat)a).Alignment;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SaveImage(object a, object b, object c) => ((Image)a).Save((Stream)b, (ImageFormat)c);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToMemoryArray(object a) => ((MemoryStream)a).ToArray();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object LoadImageFromStream(object a) => Image.FromStream((Stream)a);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Size GetImageSize(object a) => ((Image)a).Size;

        /// <summary>
        /// Fills the array from the static data blob attached to the given field; the array must
        /// match that blob's element type and size.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeArrayFromHandle(object a, RuntimeFieldHandle b)
        {
            RuntimeHelpers.InitializeArray((Array)a, b);
        }

        /// <summary>
        /// Removes any transparent colour key set on the ImageAttributes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearColorKey2(object a)
        {
            ((ImageAttributes)a).ClearColorKey();
        }
        /// <summary>
        /// Later draws that use these ImageAttributes have their colours passed through the matrix.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetColorMatrix2(object a, object b)
        {
            ((ImageAttributes)a).SetColorMatrix((ColorMatrix)b);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetImageWidth(object a)
        {
            return ((Image)a).Width;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetImageHeight(object a)
        {
            return ((Image)a).Height;
        }
        /// <summary>
        /// The caller owns the returned Graphics and must dispose it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateGraphicsFromImage(object a)
        {
            return Graphics.FromImage((Image)a);
        }
        /// <summary>
        /// Copies the source rectangle given by d, e, f and g (measured in unit h) into destination
        /// c, applying attributes i.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawImageRegion(object a, object b, Rectangle c, int d, int e, int f, int g, GraphicsUnit h, object i)
        {
            ((Graphics)a).DrawImage((Image)b, c, d, e, f, g, h, (ImageAttributes)i);
        }
        /// <summary>
        /// Float sizes widen to double on the way in, and ToRoundedSize casts the result back to
        /// int.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double CeilingValue(double a)
        {
            return Math.Ceiling(a);
        }
        /// <summary>
        /// A new image of the same size: the colour with the image drawn over it.
        /// </summary>
        public static Image DrawOnBackground(object image, Color color)
        {
            // A non-Image argument throws InvalidCastException here.
            Image source = (Image)image;
            // Bitmap(int, int) creates a 32-bit ARGB surface the same size as the source.
            Bitmap result = new Bitmap(source.Width, source.Height);
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(result))
            {
                // Clearing first lets the colour show through wherever the source is transparent
                // or partly transparent.
                graphics.Clear(color);
                // Giving an explicit width and height stops GDI+ from rescaling the source for its
                // resolution.
                graphics.DrawImage(source, 0, 0, source.Width, source.Height);
            }
            // The caller owns and must dispose the new bitmap; the source image is left open.
            return result;
        }
    }
}

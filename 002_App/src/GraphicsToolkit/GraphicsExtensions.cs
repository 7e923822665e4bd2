/*
 * Draws and fills rectangles with chosen rounded corners on a GDI+ Graphics, and reads Win32 text
 * metrics for a font. The public methods take the graphics, pen, brush and font as object, and
 * small internal wrappers cast them to the GDI+ types, so an argument of the wrong type throws
 * InvalidCastException at the cast. The int, Rectangle and RectangleF overloads all lead into
 * DrawRoundedRectangle or FillRoundedRectangle. Those build a path with CreateRoundedPath, which
 * hands over to CreateCapsule when the radius is too large, switch smoothing to antialias for the
 * one draw or fill, then restore the caller's mode. Font metrics come from a nested provider that
 * exposes TEXTMETRIC fields through MetricSourceBase getters.
 */
using Sample.Probes;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GraphicsToolkit
{
    internal static partial class GraphicsExtensions
    {
        #region Drawing
        /// <summary>
        /// Builds a closed outline of bounds by visiting the corners clockwise: top-left,
        /// top-right, bottom-right, bottom-left. Each corner gets either a quarter arc or two
        /// straight lines in a square of side 2*radius. GraphicsPath joins each new segment to the
        /// end of the last with a straight line, so the flat edges between corners need no explicit
        /// AddLine calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static GraphicsPath CreateRoundedPath(this object graphics, RectangleF bounds, float radius, CornerRounding corners)
        {
            GraphicsPath graphicsPath = new GraphicsPath();
            // A zero or negative radius, or no corner flags, gives a plain rectangle path.
            if (radius <= 0f || corners == CornerRounding.None)
            {
                graphicsPath.AddRectangle(bounds);
                graphicsPath.CloseFigure();
                return graphicsPath;
            }
            // The corner squares would meet or overlap, so a capsule is used instead. Example: for
            // bounds 100x40 and radius 20, 20 >= 40/2, so the result is a capsule; a radius of 10
            // continues with 20x20 corner squares.
            if (radius >= Math.Min(bounds.Width, bounds.Height) / 2d)
                return (GraphicsPath)CreateCapsuleObject(graphics, bounds);
            // One corner square is reused: it starts at the top-left and is moved to each corner
            // in turn by changing only X or Y.
            var diameter = radius * 2f;
            var sizeF = new SizeF(diameter, diameter);
            var rectangleF = new RectangleF(bounds.Location, sizeF);

            // Angles run clockwise from the positive x axis because y grows downward; 180 to 270
            // traces from the left edge up to the top of the corner.
            if ((corners & CornerRounding.TopLeft) == CornerRounding.TopLeft)
                graphicsPath.AddArc(rectangleF, 180, 90);
            else
            {
                // The square corner goes up the left side and along the top of the corner square.
                // It starts and ends where the arc it replaces would, so the outline stays
                // continuous.
                graphicsPath.AddLine(rectangleF.X, rectangleF.Bottom, rectangleF.X, rectangleF.Y);
                graphicsPath.AddLine(rectangleF.X, rectangleF.Y, rectangleF.Right, rectangleF.Y);
            }

            // Moves the square to the top-right corner; Y still holds bounds.Top.
            rectangleF.X = bounds.Right - diameter;
            if ((corners & CornerRounding.TopRight) == CornerRounding.TopRight)
                graphicsPath.AddArc(rectangleF, 270, 90);
            else
            {
                graphicsPath.AddLine(rectangleF.X, rectangleF.Y, rectangleF.Right, rectangleF.Y);
                graphicsPath.AddLine(rectangleF.Right, rectangleF.Y, rectangleF.Right, rectangleF.Bottom);
            }

            // Moves the square down to the bottom-right corner; X still holds the right-hand
            // position.
            rectangleF.Y = bounds.Bottom - diameter;
            if ((corners & CornerRounding.BottomRight) == CornerRounding.BottomRight)
                graphicsPath.AddArc(rectangleF, 0, 90);
            else
            {
                graphicsPath.AddLine(rectangleF.Right, rectangleF.Y, rectangleF.Right, rectangleF.Bottom);
                graphicsPath.AddLine(rectangleF.Right, rectangleF.Bottom, rectangleF.X, rectangleF.Bottom);
            }

            // Moves the square back to the left, giving the bottom-left corner.
            rectangleF.X = bounds.Left;
            if ((corners & CornerRounding.BottomLeft) == CornerRounding.BottomLeft)
                graphicsPath.AddArc(rectangleF, 90, 90);
            else
            {
                graphicsPath.AddLine(rectangleF.Right, rectangleF.Bottom, rectangleF.X, rectangleF.Bottom);
                graphicsPath.AddLine(rectangleF.X, rectangleF.Bottom, rectangleF.X, rectangleF.Y);
            }

            // Closing the figure draws the final edge from the bottom-left corner back up to the
            // starting point.
            graphicsPath.CloseFigure();
            return graphicsPath;
        }

        /// <summary>
        /// Builds a stadium shape whose short side is a full semicircle. Example: for bounds 100x40
        /// the diameter is 40, with a left arc from bottom to top and a right arc from top to
        /// bottom, and the straight top and bottom edges come from GraphicsPath joining the arcs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static GraphicsPath CreateCapsule(this object graphics, RectangleF bounds)
        {
            GraphicsPath graphicsPath = new GraphicsPath();
            try
            {
                float diameter;
                if (bounds.Width > bounds.Height)
                {
                    diameter = bounds.Height;
                    var sizeF = new SizeF(diameter, diameter);
                    var arcRect = new RectangleF(bounds.Location, sizeF);
                    graphicsPath.AddArc(arcRect, 90f, 180f);
                    arcRect.X = bounds.Right - diameter;
                    graphicsPath.AddArc(arcRect, 270f, 180f);
                }
                else if (bounds.Width < bounds.Height)
                {
                    // In a tall box the semicircles sit at the top and bottom, with a diameter
                    // equal to the width.
                    diameter = bounds.Width;
                    var sizeF2 = new SizeF(diameter, diameter);
                    var arcRect2 = new RectangleF(bounds.Location, sizeF2);
                    graphicsPath.AddArc(arcRect2, 180f, 180f);
                    arcRect2.Y = bounds.Bottom - diameter;
                    graphicsPath.AddArc(arcRect2, 0f, 180f);
                }
                else
                {
                    // Equal width and height give a circle.
                    graphicsPath.AddEllipse(bounds);
                }
            }
            catch
            {
                // If adding an arc throws, an ellipse over bounds is added so the caller still
                // gets a drawable path.
                graphicsPath.AddEllipse(bounds);
            }
            finally
            {
                // Runs on both the normal and the fallback path, so the returned figure is always
                // closed.
                graphicsPath.CloseFigure();
            }
            return graphicsPath;
        }

        /// <summary>
        /// Draws the outline with anti-aliasing so the arcs are smooth. The caller's smoothing mode
        /// is read first and written back after the draw, so the Graphics leaves in the same mode
        /// it came in with.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawRoundedRectangle(this object graphics, object pen, float x, float y, float width, float height, float radius, CornerRounding corners)
        {
            var rectangleF = new RectangleF(x, y, width, height);
            var path = (GraphicsPath)CreateRoundedPathObject(graphics, rectangleF, radius, corners);
            var mode = GetSmoothingMode(graphics);
            SetSmoothingMode(graphics, SmoothingMode.AntiAlias);
            DrawPathWithPen(graphics, pen, path);
            SetSmoothingMode(graphics, mode);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawRoundedRectangleAllCorners(this object graphics, object pen, float x, float y, float width, float height, float radius)
        {
            graphics.DrawRoundedRectangle(pen, x, y, width, height, radius, CornerRounding.All);
        }

        /// <summary>
        /// The ints become floats and pass through DrawRoundedRectangleFloatAllCorners and
        /// DrawRoundedRectangleAllCorners, ending in DrawRoundedRectangle with every corner
        /// rounded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawRoundedRectangleIntegers(this object graphics, object pen, int x, int y, int width, int height, int radius)
        {
            DrawRoundedRectangleFloatAllCorners(graphics, pen, Convert.ToSingle(x), Convert.ToSingle(y), Convert.ToSingle(width), Convert.ToSingle(height), Convert.ToSingle(radius));
        }

        /// <summary>
        /// The int radius widens implicitly to float; a rect with negative width or height is
        /// passed on as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawRoundedRectangleFromRect(this object graphics, object pen, Rectangle rect, int radius, CornerRounding corners)
        {
            graphics.DrawRoundedRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height, radius, corners);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawRoundedRectangleFromRectAllCorners(this object graphics, object pen, Rectangle rect, int radius)
        {
            graphics.DrawRoundedRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height, radius, CornerRounding.All);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawRoundedRectangleFromRectF(this object graphics, object pen, RectangleF rect, int radius, CornerRounding corners)
        {
            graphics.DrawRoundedRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height, radius, corners);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DrawRoundedRectangleFromRectFAllCorners(this object graphics, object pen, RectangleF rect, int radius)
        {
            graphics.DrawRoundedRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height, radius, CornerRounding.All);
        }

        /// <summary>
        /// Same flow as DrawRoundedRectangle, but fills the path with the brush instead of stroking
        /// it with a pen.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FillRoundedRectangle(this object graphics, object brush, float x, float y, float width, float height, float radius, CornerRounding corners)
        {
            var rectangleF = new RectangleF(x, y, width, height);
            var path = (GraphicsPath)CreateRoundedPathObject(graphics, rectangleF, radius, corners);
            var mode = GetSmoothingMode(graphics);
            SetSmoothingMode(graphics, SmoothingMode.AntiAlias);
            FillPathWithBrush(graphics, brush, path);
            SetSmoothingMode(graphics, mode);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FillRoundedRectangleAllCorners(this object graphics, object brush, float x, float y, float width, float height, float radius)
        {
            graphics.FillRoundedRectangle(brush, x, y, width, height, radius, CornerRounding.All);
        }

        /// <summary>
        /// The ints become floats and pass through FillRoundedRectangleFloatAllCorners and
        /// FillRoundedRectangleAllCorners, ending in FillRoundedRectangle with every corner
        /// rounded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FillRoundedRectangleIntegers(this object graphics, object brush, int x, int y, int width, int height, int radius)
        {
            FillRoundedRectangleFloatAllCorners(graphics, brush, Convert.ToSingle(x), Convert.ToSingle(y), Convert.ToSingle(width), Convert.ToSingle(height), Convert.ToSingle(radius));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FillRoundedRectangleFromRect(this object graphics, object brush, Rectangle rect, int radius, CornerRounding corners)
        {
            graphics.FillRoundedRectangle(brush, rect.X, rect.Y, rect.Width, rect.Height, radius, corners);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FillRoundedRectangleFromRectAllCorners(this object graphics, object brush, Rectangle rect, int radius)
        {
            graphics.FillRoundedRectangle(brush, rect.X, rect.Y, rect.Width, rect.Height, radius, CornerRounding.All);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FillRoundedRectangleFromRectF(this object graphics, object brush, RectangleF rect, int radius, CornerRounding corners)
        {
            graphics.FillRoundedRectangle(brush, rect.X, rect.Y, rect.Width, rect.Height, radius, corners);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FillRoundedRectangleFromRectFAllCorners(this object graphics, object brush, RectangleF rect, int radius)
        {
            graphics.FillRoundedRectangle(brush, rect.X, rect.Y, rect.Width, rect.Height, radius, CornerRounding.All);
        }

        /// <summary>
        /// Returns the nested font-metrics provider typed as MetricSourceBase. Its getters report
        /// TEXTMETRIC values for this font on this graphics' device context.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MetricSourceBase CreateFontMetricsProvider(this object graphics, object font)
        {
            return (MetricSourceBase)CreateFontMetricsProviderObject(graphics, font);
        }
        #endregion

        #region Impl
        /// <summary>
        /// Each wrapper below takes object arguments and does one cast plus one call, so the public
        /// methods can stay typed as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddRectangleToPath(object path, RectangleF rect) => ((GraphicsPath)path).AddRectangle(rect);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClosePathFigure(object path) => ((GraphicsPath)path).CloseFigure();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float MinimumOf(float first, float second) => Math.Min(first, second);

        /// <summary>
        /// Casting the result back to GraphicsPath is left to the caller, as CreateRoundedPath
        /// does.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateCapsuleObject(object graphics, RectangleF bounds) => CreateCapsule(graphics, bounds);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddArcToPath(object path, RectangleF rect, float startAngle, float sweepAngle) => ((GraphicsPath)path).AddArc(rect, startAngle, sweepAngle);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddLineToPath(object path, float x1, float y1, float x2, float y2) => ((GraphicsPath)path).AddLine(x1, y1, x2, y2);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddEllipseToPath(object path, RectangleF rect) => ((GraphicsPath)path).AddEllipse(rect);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateRoundedPathObject(object graphics, RectangleF bounds, float radius, CornerRounding corners) => CreateRoundedPath(graphics, bounds, radius, corners);

        /// <summary>
        /// The read and write pair used by the drawing methods to save and restore smoothing around
        /// one draw or fill call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SmoothingMode GetSmoothingMode(object graphics) => ((Graphics)graphics).SmoothingMode;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSmoothingMode(object graphics, SmoothingMode mode) => ((Graphics)graphics).SmoothingMode = mode;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawPathWithPen(object graphics, object pen, object path) => ((Graphics)graphics).DrawPath((Pen)pen, (GraphicsPath)path);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawRoundedRectangleCore(object graphics, object pen, float x, float y, float width, float height, float radius, CornerRounding corners) => DrawRoundedRectangle(graphics, pen, x, y, width, height, radius, corners);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float ToFloat(int value) => Convert.ToSingle(value);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawRoundedRectangleFloatAllCorners(object graphics, object pen, float x, float y, float width, float height, float radius) => DrawRoundedRectangleAllCorners(graphics, pen, x, y, width, height, radius);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void FillPathWithBrush(object graphics, object brush, object path) => ((Graphics)graphics).FillPath((Brush)brush, (GraphicsPath)path);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void FillRoundedRectangleCore(object graphics, object brush, float x, float y, float width, float height, float radius, CornerRounding corners) => FillRoundedRectangle(graphics, brush, x, y, width, height, radius, corners);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void FillRoundedRectangleFloatAllCorners(object graphics, object brush, float x, float y, float width, float height, float radius) => FillRoundedRectangleAllCorners(graphics, brush, x, y, width, height, radius);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateFontMetricsProviderObject(object graphics, object font) => FontMetricsProvider.CreateProvider(graphics, font);
        #endregion

        #region Font metrics
        private partial class FontMetricsProvider : MetricSourceBase
        {
            /// <summary>
            /// Holds the metrics that every Get override below returns; it is a value type, so a
            /// provider whose metrics are never read returns zeros.
            /// </summary>
            private TextMetric textMetric;

            #region Pinvoke
            /// <summary>
            /// SelectObject puts a GDI object into a device context and returns the handle it
            /// replaced, which must be selected back afterwards.
            /// </summary>
            [DllImport("gdi32.dll", EntryPoint = "SelectObject", CharSet = CharSet.Unicode)]
            public static extern IntPtr SelectObject(IntPtr hdc, IntPtr h);

            /// <summary>
            /// Fills a TextMetric with the metrics of the font currently selected into the device
            /// context.
            /// </summary>
            [DllImport("gdi32.dll", EntryPoint = "GetTextMetrics", CharSet = CharSet.Unicode)]
            public static extern bool GetTextMetrics(IntPtr hdc, out TextMetric lptm);

            /// <summary>
            /// Frees a GDI object handle such as the one Font.ToHfont creates.
            /// </summary>
            [DllImport("gdi32.dll", EntryPoint = "DeleteObject", CharSet = CharSet.Unicode)]
            public static extern bool DeleteObject(IntPtr hObject);
            #endregion

            /// <summary>
            /// Reads metrics through raw GDI. It takes the Graphics' HDC, creates a GDI font handle
            /// from the Font and selects it, reads the metrics, then puts the previous font back.
            /// The GetTextMetrics result is not checked.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private TextMetric ReadTextMetrics(Graphics graphics, Font font)
            {
                IntPtr hFont = IntPtr.Zero;
                TextMetric metric = default(TextMetric);
                var hdc = IntPtr.Zero;

                try
                {
                    hdc = graphics.GetHdc();
                    hFont = font.ToHfont();
                    IntPtr hFontOld = SelectObject(hdc, hFont);
                    GetTextMetrics(hdc, out metric);
                    // Restoring the old font before the finally block matters: the new font handle
                    // is deleted there and must not still be selected into the DC.
                    SelectObject(hdc, hFontOld);
                }
                finally
                {
                    // Each handle is freed only if it was obtained. If GetHdc throws, both stay
                    // zero and nothing is released. ReleaseHdc must follow every GetHdc before the
                    // Graphics is used again for drawing.
                    if (hFont != IntPtr.Zero) DeleteObject(hFont);
                    if (hdc != IntPtr.Zero) graphics.ReleaseHdc(hdc);
                }
                return metric;
            }

            /// <summary>
            /// Each override below returns one TEXTMETRIC field as it stands. Sizes are in the
            /// logical units of the device context that was read.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int GetSampleCount() => textMetric.Height;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int GetErrorCount() => textMetric.Ascent;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int GetLatencyMs() => textMetric.Descent;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int GetRetryCount() => textMetric.InternalLeading;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int GetQueueDepth() => textMetric.ExternalLeading;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int GetHitCount() => textMetric.AverageCharWidth;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int GetMissCount() => textMetric.MaxCharWidth;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int GetTimeoutCount() => textMetric.Weight;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int GetBytesSent() => textMetric.Overhang;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int GetBytesReceived() => textMetric.DigitizedAspectX;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int GetActiveCount() => textMetric.DigitizedAspectY;

            /// <summary>
            /// Casts the arguments before construction, so passing a non-Graphics or non-Font
            /// object throws InvalidCastException here.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static MetricSourceBase CreateProvider(object graphics, object font) => new FontMetricsProvider((Graphics)graphics, (Font)font);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static IntPtr GetGraphicsHdc(object graphics) => ((Graphics)graphics).GetHdc();

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static IntPtr GetFontHandle(object font) => ((Font)font).ToHfont();

            /// <summary>
            /// Compares two handles; the caller picks which value counts as invalid, such as
            /// IntPtr.Zero.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool IsValidHandle(IntPtr handle, IntPtr invalid) => handle != invalid;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void ReleaseGraphicsHdc(object graphics, IntPtr hdc) => ((Graphics)graphics).ReleaseHdc(hdc);

            /// <summary>
            /// Sequential layout in the Win32 TEXTMETRICW field order. With CharSet.Unicode the
            /// four char fields marshal as 2-byte WCHARs, so the byte fields land at the right
            /// offsets. Reordering or retyping any field breaks that mapping.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
            public struct TextMetric
            {
                /// <summary>
                /// Fields are readonly because only the interop marshaller fills them, through the
                /// out parameter of GetTextMetrics.
                /// </summary>
                public readonly int Height;
                public readonly int Ascent;
                public readonly int Descent;
                public readonly int InternalLeading;
                public readonly int ExternalLeading;
                public readonly int AverageCharWidth;
                public readonly int MaxCharWidth;
                public readonly int Weight;
                public readonly int Overhang;
                public readonly int DigitizedAspectX;
                public readonly int DigitizedAspectY;
                public readonly char FirstChar;
                public readonly char LastChar;
                public readonly char DefaultChar;
                public readonly char BreakChar;
                public readonly byte Italic;
                public readonly byte Underlined;
                public readonly byte StruckOut;
                public readonly byte PitchAndFamily;
                public readonly byte CharSet;
            }
        }
        #endregion
    }
}

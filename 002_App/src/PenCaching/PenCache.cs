/*
 * Hands out pens for a given color, width and dash style, reusing a pen already made for the same
 * values. GetPen fills a fixed array of slots front to back and pairs each pen with its style in a
 * parallel array, so the first empty slot means no later slot can match. Once every slot is taken,
 * each unmatched request builds a fresh pen kept only in an overflow list, which is never
 * searched. Dispose releases both slotted and overflow pens, so returned pens must not be used
 * after it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PenCaching
{
    /// <summary>
    /// Fixed-size cache of pens keyed by color, width and dash style.
    /// Pens requested after the cache is full are kept in an overflow list.
    /// </summary>
    public class PenCache : IDisposable
    {
        private Pen[] pens;
        /// <summary>
        /// Parallel to pens: styles[i] describes pens[i] and only means something where pens[i] is
        /// not null.
        /// </summary>
        private PenStyle[] styles;
        private List<Pen> overflowPens;

        /// <summary>
        /// Creates a new cached pen collection.
        /// </summary>
        /// <param name="size">Internal cache size.</param>
        public PenCache(int size)
        {
            overflowPens = new List<Pen>();
            // With size 0 both arrays are empty, so every GetPen call goes straight to the
            // overflow list.
            pens = new Pen[size];
            styles = new PenStyle[size];
        }

        /// <summary>
        /// Returns a cached pen matching the given values, creating and caching it if needed.
        /// </summary>
        public Pen GetPen(Color color, float width, DashStyle dashStyle)
        {
            PenStyle style = default;
            style.StrokeColor = color;
            style.StrokeWidth = width;
            style.StrokeDashStyle = dashStyle;

            for (int index = 0; index < pens.Length; index++)
            {
                if (pens[index] == null)
                {
                    Pen pen = new Pen(color, width);
                    // A new Pen starts with a solid dash style, so the property is only written
                    // when another style is asked for.
                    if (GetDashStyle(pen) != dashStyle)
                    {
                        SetDashStyle(pen, dashStyle);
                    }

                    pens[index] = pen;
                    styles[index] = style;
                    return pen;
                }

                if (styles[index].Equals(style))
                {
                    return pens[index];
                }
            }

            // Reached only when every slot holds some other style, so repeated requests for the
            // same style each create another pen here.
            Pen overflowPen = new Pen(color, width);
            if (GetDashStyle(overflowPen) != dashStyle)
            {
                SetDashStyle(overflowPen, dashStyle);
            }

            overflowPens.Add(overflowPen);
            return overflowPen;
        }

        /// <summary>
        /// Disposes all cached pens.
        /// </summary>
        public void Dispose()
        {
            for (int index = 0; index < pens.Length; index++)
            {
                if (pens[index] != null)
                {
                    DisposePen(pens[index]);
                    pens[index] = null;
                }
            }

            foreach (Pen pen in overflowPens)
            {
                DisposePen(pen);
            }
        }

        internal static DashStyle GetDashStyle(object pen) => ((Pen)pen).DashStyle;

        internal static void SetDashStyle(object pen, DashStyle dashStyle) => ((Pen)pen).DashStyle = dashStyle;

        internal static void DisposePen(object pen) => ((Pen)pen).Dispose();

        private struct PenStyle : IEquatable<PenStyle>
        {
            public Color StrokeColor;
            public DashStyle StrokeDashStyle;
            public float StrokeWidth;

            public bool Equals(PenStyle other)
            {
                // Width is compared with exact float equality, so 1.0f and 1.0000001f get separate
                // pens.
                return ColorsEqual(other.StrokeColor, StrokeColor) && other.StrokeDashStyle == StrokeDashStyle && other.StrokeWidth == StrokeWidth;
            }

            internal static bool ColorsEqual(Color first, Color second)
            {
                return first == second;
            }
        }
    }
}

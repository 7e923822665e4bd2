/*
 * Describes how a line is drawn, as a small value type holding color, width, dash pattern and dash
 * offset, with value equality over all four fields. Constructors fill any field they are not given
 * with width 1, a solid dash or a zero offset, so every instance is fully set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using Localization3;

namespace GraphicsStrokes
{
    [Serializable]
    public struct StrokeStyle
    {
        /// <summary>
        /// A zero-width white stroke that stands for "no stroke". It equals only another white,
        /// zero-width, solid stroke with a zero offset.
        /// </summary>
        public static readonly StrokeStyle Empty = new StrokeStyle(Color.White, 0.0f);
        public static readonly StrokeStyle DefaultStroke = new StrokeStyle(Color.Black, 1.0f);

        [DefaultValue(0)]
        public float Width;
        public Color Color;
        [DefaultValue(DashStyle.Solid)]
        public DashStyle Dash;
        [DefaultValue(0)]
        public float DashOffset;

        public StrokeStyle(Color a)
        {
            Color = a;
            Width = 1.0f;
            Dash = DashStyle.Solid;
            DashOffset = 0.0f;
        }

        public StrokeStyle(Color a, float b)
        {
            Color = a;
            Width = b;
            Dash = DashStyle.Solid;
            DashOffset = 0.0f;
        }

        public StrokeStyle(Color a, float b, DashStyle c)
        {
            Color = a;
            Width = b;
            Dash = c;
            DashOffset = 0.0f;
        }

        public StrokeStyle(Color a, float b, DashStyle c, float d)
        {
            Color = a;
            Width = b;
            DashOffset = d;
            Dash = c;
        }

        /// <summary>
        /// Joins color, width and dash with two separators looked up in StringTable. DashOffset is
        /// left out, so styles that differ only in offset print alike.
        /// </summary>
        public override string ToString()
        {
            string a;
            var b = new string[5];
            b[0] = Color.ToString();
            b[1] = StringTable.GetFormatName(218596);
            b[2] = Width.ToString();
            b[3] = StringTable.GetFormatName(218618);
            b[4] = Dash.ToString();
            a = String.Concat(b);
            return a;
        }

        /// <summary>
        /// Returns false for null or any other type. Otherwise it matches only when all four fields
        /// are equal.
        /// </summary>
        public override bool Equals(object a)
        {
            if (a == null || a.GetType() != this.GetType())
                return false;

            var b = (StrokeStyle)a;
            bool f = !(b.DashOffset == this.DashOffset) ? false : true;
            if (!f)
                return false;

            bool c;
            if (b.Width != this.Width || b.Color != this.Color || b.Dash != this.Dash)
                c = false;
            else
                c = true;

            return c;
        }

        /// <summary>
        /// Uses only the color, which stays consistent with Equals because equal styles always
        /// share a color.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Color.GetHashCode();
        }

        public static bool operator ==(StrokeStyle a, StrokeStyle b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(StrokeStyle a, StrokeStyle b)
        {
            return !a.Equals(b);
        }
    }
}

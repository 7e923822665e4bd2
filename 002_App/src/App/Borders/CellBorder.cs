/*
 * A value type that describes the four lines around a rectangular cell, each held as a
 * StrokeStyle. Each side's Width is the line thickness, and its DashOffset works as extra space
 * outside the line. The With methods rewrite one property on all four sides, and the Create
 * methods build two-colour borders. GetContentRectangle and GetExtent undo each other: one removes
 * width plus offset from each edge of a rectangle, the other adds them to a size. Draw and
 * GetPointPartType both start from those same insets, so drawing and hit testing agree on where
 * each side lies.
 */
namespace App.Borders
{
    using global::Drawing.Regions;
    using global::Drawing.Elements;
    using GraphicsScopes;
    using PenCaching;
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using GraphicsStrokes;
    
    /// <summary>
    /// 表示区域边框。不声明潜在的虚拟成员。
    /// </summary>
    [global::System.Serializable]
    public struct CellBorder : BorderStyle2
        , ICloneable
    {
        /// <summary>
        /// All four sides are StrokeStyle.Empty; Default is a black one-unit line on every side.
        /// Both are set in the static constructor.
        /// </summary>
        public static readonly CellBorder None;
        public static readonly CellBorder Default;
        /// <summary>
        /// Width is the thickness Draw strokes and that layout reserves. DashOffset is padding:
        /// GetContentRectangle and GetExtent add it to the width, and Draw moves the line inward by
        /// it.
        /// </summary>
        public StrokeStyle TopSide;
        public StrokeStyle BottomSide;
        public StrokeStyle LeftSide;
        public StrokeStyle RightSide;

        public CellBorder(StrokeStyle side)
        {
            this.TopSide = side;
            this.BottomSide = side;
            this.LeftSide = side;
            this.RightSide = side;
        }
        
        /// <summary>
        /// Top and left get zero width, so Draw skips them and GetContentRectangle reserves no
        /// space for them. Only the right and bottom edges take up room.
        /// </summary>
        public CellBorder(StrokeStyle right, StrokeStyle bottom)
        {
            this.RightSide = right;
            this.BottomSide = bottom;
            this.TopSide = new StrokeStyle(Color.White, 0f);
            this.LeftSide = new StrokeStyle(Color.White, 0f);
        }
        
        public CellBorder(StrokeStyle top, StrokeStyle bottom, StrokeStyle left, StrokeStyle right)
        {
            this.TopSide = top;
            this.BottomSide = bottom;
            this.LeftSide = left;
            this.RightSide = right;
        }

        /// <summary>
        /// The struct's own fields are rewritten and then a copy is returned. Called on a local
        /// variable, the variable changes too. Called on a static readonly field such as None, only
        /// a defensive copy changes. The same holds for every With method.
        /// </summary>
        public CellBorder WithColor(Color color)
        {
            this.TopSide = new StrokeStyle(color, this.TopSide.Width, this.TopSide.Dash, this.TopSide.DashOffset);
            this.BottomSide = new StrokeStyle(color, this.BottomSide.Width, this.BottomSide.Dash, this.BottomSide.DashOffset);
            this.LeftSide = new StrokeStyle(color, this.LeftSide.Width, this.LeftSide.Dash, this.LeftSide.DashOffset);
            this.RightSide = new StrokeStyle(color, this.RightSide.Width, this.RightSide.Dash, this.RightSide.DashOffset);
            return this;
        }

        public CellBorder WithDashStyle(DashStyle dashStyle)
        {
            this.TopSide = new StrokeStyle(TopSide.Color, TopSide.Width, dashStyle, TopSide.DashOffset);
            this.BottomSide = new StrokeStyle(BottomSide.Color, BottomSide.Width, dashStyle, BottomSide.DashOffset);
            this.LeftSide = new StrokeStyle(LeftSide.Color, LeftSide.Width, dashStyle, LeftSide.DashOffset);
            this.RightSide = new StrokeStyle(RightSide.Color, RightSide.Width, dashStyle, RightSide.DashOffset);
            return this;
        }

        public CellBorder WithWidth(int width)
        {
            this.TopSide = new StrokeStyle
                (TopSide.Color, (float)(width), TopSide.Dash, TopSide.DashOffset);
            this.BottomSide = new StrokeStyle
                (BottomSide.Color, (float)(width), BottomSide.Dash, BottomSide.DashOffset);
            this.LeftSide = new StrokeStyle
                (LeftSide.Color, (float)(width), LeftSide.Dash, LeftSide.DashOffset);
            this.RightSide = new StrokeStyle
                (RightSide.Color, (float)(width), RightSide.Dash, RightSide.DashOffset);
            return this;
        }

        public CellBorder WithPadding(int padding)
        {
            this.TopSide = new StrokeStyle
                (TopSide.Color, TopSide.Width, TopSide.Dash, (float)(padding));
            this.BottomSide = new StrokeStyle
                (BottomSide.Color, BottomSide.Width, BottomSide.Dash, (float)(padding));
            this.LeftSide = new StrokeStyle
                (LeftSide.Color, LeftSide.Width, LeftSide.Dash, (float)(padding));
            this.RightSide = new StrokeStyle
                (RightSide.Color, RightSide.Width, RightSide.Dash, (float)(padding));
            return this;
        }
        
        /// <summary>
        /// Each side's text follows a label taken from the string table, in the order top, bottom,
        /// left, right.
        /// </summary>
        public override string ToString()
        {
            string[] parts = new string[8];
            parts[0] = Localization3.StringTable.GetFormatName(209866);
            parts[1] = TopSide.ToString();
            parts[2] = Localization3.StringTable.GetFormatName(209878);
            parts[3] = BottomSide.ToString();
            parts[4] = Localization3.StringTable.GetFormatName(209898);
            parts[5] = LeftSide.ToString();
            parts[6] = Localization3.StringTable.GetFormatName(209914);
            parts[7] = RightSide.ToString();
            return string.Concat(parts);
        }
        
        /// <summary>
        /// The exact-type check means a boxed CellBorder is needed, and then every side is
        /// compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != GetType())
            {
                return false;
            }
            CellBorder other = (CellBorder)obj;
            return other.LeftSide == LeftSide
                && other.BottomSide == BottomSide
                && other.TopSide == TopSide
                && other.RightSide == RightSide;
        }
        
        /// <summary>
        /// Only the left side is hashed. Borders that are equal have equal left sides, so they
        /// still hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return LeftSide.GetHashCode();
        }
        
        public static bool operator == (CellBorder a, CellBorder b)
        {
            return a.Equals(b);
        }
        
        public static bool operator != (CellBorder a, CellBorder b)
        {
            return !a.Equals(b);
        }
        
        public static CellBorder CreateSplit(int width, Color topLeftColor, Color bottomRightColor)
        {
            // The white starting line is fully overwritten by the four assignments below. The top
            // and left sides take the first colour, and the bottom and right sides take the
            // second.
            CellBorder border = new CellBorder(new StrokeStyle(Color.White));
            border.TopSide = new StrokeStyle(topLeftColor, (float)(width));
            border.LeftSide = new StrokeStyle(topLeftColor, (float)(width));
            border.BottomSide = new StrokeStyle(bottomRightColor, (float)(width));
            border.RightSide = new StrokeStyle(bottomRightColor, (float)(width));
            return border;
        }
        
        /// <summary>
        /// The parameters come in the opposite order to CreateSplit: the first colour goes to the
        /// bottom and right sides, the second to the top and left.
        /// </summary>
        public static CellBorder CreateCrossSplit(int width, Color bottomRightColor, Color topLeftColor)
        {
            CellBorder border = new CellBorder(new StrokeStyle(Color.White));
            border.TopSide = new StrokeStyle(topLeftColor, (float)(width));
            border.LeftSide = new StrokeStyle(topLeftColor, (float)(width));
            border.BottomSide = new StrokeStyle(bottomRightColor, (float)(width));
            border.RightSide = new StrokeStyle(bottomRightColor, (float)(width));
            return border;
        }
        
        /// <summary>
        /// The rectangle shrinks by width plus offset on each side. For bounds (0,0,100,50) with
        /// width 1 and padding 2 on every side, the result is (3,3,94,44). Thick borders on a small
        /// rectangle can give a negative width or height.
        /// </summary>
        public RectangleF GetContentRectangle(RectangleF a)
        {
            a.Y += TopSide.Width + TopSide.DashOffset;
            a.X += LeftSide.Width + LeftSide.DashOffset;
            a.Width -= LeftSide.Width + RightSide.Width +
                LeftSide.DashOffset + RightSide.DashOffset;
            a.Height -= TopSide.Width + BottomSide.Width +
                TopSide.DashOffset + BottomSide.DashOffset;
            return a;
        }
        
        /// <summary>
        /// This is the reverse of GetContentRectangle. A 94×44 size with the same border grows back
        /// to 100×50.
        /// </summary>
        public SizeF GetExtent(SizeF a)
        {
            a.Width += LeftSide.Width + RightSide.Width + LeftSide.DashOffset + RightSide.DashOffset;
            a.Height += TopSide.Width + BottomSide.Width + TopSide.DashOffset + BottomSide.DashOffset;
            SizeF b = a;
            return b;
        }
        
        public void Draw(GraphicsScope scope, RectangleF bounds)
        {
            // Only the padding is removed here. The line width stays inside the rectangle, so each
            // line is placed within the remaining area below.
            bounds = new RectangleF(bounds.X + LeftSide.DashOffset,
                bounds.Y + TopSide.DashOffset,
                bounds.Width - (LeftSide.DashOffset + RightSide.DashOffset),
                bounds.Height - (TopSide.DashOffset + BottomSide.DashOffset));
            if (bounds.Width <= 0f || bounds.Height <= 0f)
            {
                return;
            }
            // The pens come from the scope's cache and are not disposed here. Sides are drawn
            // left, right, top, bottom, so the horizontal lines paint over the vertical ones at
            // the corners.
            PenCache pens = scope.Pens();
            float x;
            float y;
            float end;
            if (LeftSide.Width > 0f)
            {
                Pen pen = pens.GetPen(LeftSide.Color, LeftSide.Width, LeftSide.Dash);
                // A thick line is centred half its width inside the edge, so its whole thickness
                // stays within bounds. With X=0 and width 4, the line sits at x=2 and covers 0 to
                // 4. A line of width 1 or less sits on the edge itself and stops one unit short of
                // the bottom.
                if (LeftSide.Width > 1f)
                {
                    x = bounds.X + LeftSide.Width / 2f;
                    end = bounds.Bottom;
                }
                else
                {
                    x = bounds.X;
                    end = bounds.Bottom - 1f;
                }
                scope.Graphics().DrawLine(pen, new PointF(x, bounds.Y), new PointF(x, end));
            }
            if (RightSide.Width > 0f)
            {
                Pen pen = pens.GetPen(RightSide.Color, RightSide.Width, RightSide.Dash);
                // For a thin line, Right minus 1 keeps it on the last column inside the rectangle.
                // With X=0 and Width=10, it is drawn at x=9. A width-4 line is drawn at x=8,
                // covering 6 to 10.
                if (RightSide.Width > 1f)
                {
                    x = bounds.Right - RightSide.Width / 2f;
                    end = bounds.Bottom;
                }
                else
                {
                    x = bounds.Right - 1f;
                    end = bounds.Bottom - 1f;
                }
                scope.Graphics().DrawLine(pen, new PointF(x, bounds.Y), new PointF(x, end));
            }
            if (TopSide.Width > 0f)
            {
                Pen pen = pens.GetPen(TopSide.Color, TopSide.Width, TopSide.Dash);
                // The same rule as the vertical sides applies: thick lines are centred inward and
                // reach the full right edge, while thin lines end one unit short.
                if (TopSide.Width > 1f)
                {
                    y = bounds.Y + TopSide.Width / 2f;
                    end = bounds.Right;
                }
                else
                {
                    y = bounds.Y;
                    end = bounds.Right - 1f;
                }
                scope.Graphics().DrawLine(pen, new PointF(bounds.X, y), new PointF(end, y));
            }
            if (BottomSide.Width > 0f)
            {
                Pen pen = pens.GetPen(BottomSide.Color, BottomSide.Width, BottomSide.Dash);
                if (BottomSide.Width > 1f)
                {
                    y = bounds.Bottom - BottomSide.Width / 2f;
                    end = bounds.Right;
                }
                else
                {
                    y = bounds.Bottom - 1f;
                    end = bounds.Right - 1f;
                }
                scope.Graphics().DrawLine(pen, new PointF(bounds.X, y), new PointF(end, y));
            }
        }
        
        public HitRegion GetPointPartType(RectangleF bounds, PointF point, out float distance)
        {
            // RectangleF.Contains leaves out the right and bottom edges. A point exactly on them
            // counts as outside, and -1 is the distance given when no side is hit.
            if (!bounds.Contains(point))
            {
                distance = -1f;
                return HitRegion.None;
            }
            RectangleF content = GetContentRectangle(bounds);
            if (content.Contains(point))
            {
                distance = -1f;
                return HitRegion.Content;
            }
            // The left and right bands are tested before the top and bottom ones, so a corner
            // point is reported as Left or Right. The distance is measured from the outer edge.
            // For example, a point 1 in from the left gives 1.
            if (point.X >= bounds.Left && point.X < content.Left)
            {
                distance = point.X - bounds.Left;
                return HitRegion.Left;
            }
            if (point.X < bounds.Right && point.X >= content.Right)
            {
                distance = bounds.Right - point.X;
                return HitRegion.Right;
            }
            if (point.Y >= bounds.Top && point.Y < content.Top)
            {
                distance = point.Y - bounds.Top;
                return HitRegion.Top;
            }
            if (point.Y < bounds.Bottom && point.Y >= content.Bottom)
            {
                distance = bounds.Bottom - point.Y;
                return HitRegion.Bottom;
            }
            // This is reached only by a point inside bounds that is neither in the content nor in
            // any band. That can happen when the insets cross over on a rectangle too small for
            // its border.
            distance = -1f;
            return HitRegion.None;
        }
        
        public object Clone()
        {
            // The struct is boxed as a copy. Changing the returned object afterwards leaves this
            // value as it was.
            return MemberwiseClone();
        }
        
        static CellBorder()
        {
            None = new CellBorder(StrokeStyle.Empty);
            Default = new CellBorder(new StrokeStyle(Color.Black, 1f));
        }
        /// <summary>
        /// A one-pixel border of the colour on the side the part names, or on all four sides for the
        /// inside or the content, and on none for no part.
        /// </summary>
        public CellBorder(HitRegion part, Color color)
        {
            StrokeStyle line = new StrokeStyle(color, 1f);
            // Unused sides keep the colour at zero width. Draw skips them, and WithWidth would
            // later show them in that colour.
            StrokeStyle none = new StrokeStyle(color, 0f);
            bool all = part == HitRegion.Inside || part == HitRegion.Content;
            this.TopSide = all || part == HitRegion.Top ? line : none;
            this.BottomSide = all || part == HitRegion.Bottom ? line : none;
            this.LeftSide = all || part == HitRegion.Left ? line : none;
            this.RightSide = all || part == HitRegion.Right ? line : none;
        }
    }
}

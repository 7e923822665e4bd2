/*
 * Holds a rectangle and a corner-rounding ratio, and builds a GraphicsPath outlining it. Corners
 * are square when the ratio is zero and quarter-circles otherwise. Each call returns a new path,
 * which the caller must dispose.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Geometry
{
    [Serializable]
    public struct RoundedRectangle
    {
        private Rectangle _frameRect;
        /// <summary>
        /// Fraction of the shorter side used as the corner radius. The constructor stores it
        /// unchecked; only the RadiusRatio setter rejects values outside 0 to 1.
        /// </summary>
        private double _roundCornerRatio;

        public RoundedRectangle(Rectangle frameRect, double roundCornerRatio)
        {
            this._frameRect = frameRect;
            this._roundCornerRatio = roundCornerRatio;
        }

        public Rectangle Bounds
        {
            get
            {
                return _frameRect;
            }
            set
            {
                this._frameRect = value;
            }
        }

        public double RadiusRatio
        {
            get
            {
                return _roundCornerRatio;
            }
            set
            {
                if (value > 1 || value < 0)
                {
                    throw new ApplicationException("值域必须在[0-1]以内");
                }
                this._roundCornerRatio = value;
            }
        }

        public GraphicsPath CreatePath()
        {
            // Rectangle.IsEmpty is true only when X, Y, Width and Height are all zero; such a
            // rectangle yields a path with no figures.
            if (_frameRect.IsEmpty)
            {
                return new GraphicsPath();
            }
            GraphicsPath resPath = new GraphicsPath();
            if (_roundCornerRatio == 0)
            {
                resPath.AddRectangle(_frameRect);
                return resPath;
            }
            else
            {
                int x = _frameRect.X, y = _frameRect.Y;
                int arcRadius;
                // Overflow in the multiplications, casts or coordinate sums throws
                // OverflowException instead of wrapping.
                checked
                {
                    // The radius scales with the shorter side: a 100x40 rectangle at ratio 0.25
                    // gets radius 10 and diameter 20, so the top line runs from x+10 to x+90.
                    if (_frameRect.Height >= _frameRect.Width) //纵长方形
                    {
                        arcRadius = (int)(_frameRect.Width * _roundCornerRatio);
                    }
                    else
                    {
                        arcRadius = (int)(_frameRect.Height * _roundCornerRatio);
                    }

                    int arcDia = arcRadius * 2;
                    // Segments go clockwise, each starting where the previous one ends, so the
                    // final top-left arc ends at this line's start.
                    resPath.AddLine(arcRadius + x, y, _frameRect.Width - arcRadius + x, y); //top line
                    resPath.AddArc(_frameRect.Width - arcDia + x, y, arcDia, arcDia, 270, 90); //top right
                    resPath.AddLine(_frameRect.Width + x, arcRadius + y, _frameRect.Width + x, _frameRect.Height - arcRadius + y); //right  line
                    resPath.AddArc(_frameRect.Width - arcDia + x, _frameRect.Height - arcDia + y, arcDia, arcDia, 0, 90); //bottom right
                    resPath.AddLine(_frameRect.Width - arcRadius + x, _frameRect.Height + y, arcRadius + x, _frameRect.Height + y); //bottom line
                    resPath.AddArc(x, _frameRect.Height - arcDia + y, arcDia, arcDia, 90, 90); //bottom left
                    resPath.AddLine(x, _frameRect.Height - arcRadius + y, x, arcRadius + y); //left line 
                    resPath.AddArc(x, y, arcDia, arcDia, 180, 90); //top left
                }

                return resPath;
            }

        }
    }
}

/*
 * Declares a border that converts between outer bounds and content size, draws itself, and
 * classifies a point as a HitRegion with a distance.
 */
using GraphicsScopes;
using Drawing.Regions;
using System;
using System.Drawing;
namespace Drawing.Elements
{
	public interface BorderStyle2 : ICloneable
	{
		RectangleF GetContentRectangle(RectangleF bounds);
		SizeF GetExtent(SizeF contentSize);
		void Draw(GraphicsScope scope, RectangleF bounds);
		HitRegion GetPointPartType(RectangleF bounds, PointF point, out float distance);
	}
}

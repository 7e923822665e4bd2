/*
 * Declares a drawable cell value. It measures itself against an available size and a maximum size,
 * and computes its drawing area inside given bounds. It draws into a GraphicsScope and collects
 * the elements under a point into a CloneableList.
 */
using GraphicsScopes;
using Layout2;
using App.Collections2;
using Measuring;
using System;
using System.Drawing;
namespace Drawing.Anchoring
{
	public interface CellValue : ICloneable
	{
		Margin AnchorArea
		{
			get;
			set;
		}
		RectangleF GetDrawingArea(MeasureContext context, RectangleF bounds);
		SizeF Measure(MeasureContext context, SizeF availableSize, SizeF maximumSize);
		void Draw(GraphicsScope scope, RectangleF bounds);
		/// <summary>
		/// This overload also returns a rectangle through the drawnBounds out parameter.
		/// </summary>
		void Draw(GraphicsScope scope, RectangleF bounds, out RectangleF drawnBounds);
		CloneableList GetElementsAtPoint(MeasureContext context, RectangleF bounds, PointF point);
	}
}

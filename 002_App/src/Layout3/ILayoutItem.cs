/*
 * Cloneable cell value that, given a MeasureContext, maps outer bounds to a content rectangle and
 * maps a size to an extent.
 */
namespace Layout3
{
    using System;
    using System.Drawing;
    using Drawing.Anchoring;
    using Measuring;

    public interface ILayoutItem : CellValue, ICloneable
    {
        RectangleF GetContentRectangle(MeasureContext context, RectangleF bounds);

        SizeF GetExtent(MeasureContext context, SizeF size);
    }
}

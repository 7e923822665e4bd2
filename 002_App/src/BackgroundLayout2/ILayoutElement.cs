/*
 * Cloneable cell value that, given a MeasureContext, maps outer bounds to a background content
 * rectangle and maps a size to a background extent.
 */
namespace BackgroundLayout2
{
    using System;
    using System.Drawing;
    using Drawing.Anchoring;
    using Measuring;

    public interface ILayoutElement : CellValue, ICloneable
    {
        RectangleF GetBackgroundContentRectangle(MeasureContext context, RectangleF bounds);

        SizeF GetBackgroundExtent(MeasureContext context, SizeF size);
    }
}

/*
 * Cloneable cell value that carries a settable System.Drawing Icon.
 */
namespace Icons
{
    using System;
    using System.Drawing;
    using Drawing.Anchoring;

    public interface IIconHolder : CellValue, ICloneable
    {
        Icon Value { get; set; }
    }
}

namespace Media.Images
{
    /// <summary>
    /// Implementers must provide Clone besides CellValue's members and the image.
    /// </summary>
    public interface ILayoutItem : global::Drawing.Anchoring.CellValue, System.ICloneable
    {
        System.Drawing.Image Value { get; set; }
    }
}

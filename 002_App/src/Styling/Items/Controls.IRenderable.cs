namespace Styling.Items
{
    /// <summary>
    /// ICloneable.Clone returns object, so callers cast the copy back to the type they need.
    /// </summary>
    public interface IRenderable : global::BackgroundLayout2.ILayoutElement, global::Drawing.Anchoring.CellValue, System.ICloneable
    {
        global::ButtonStyle Style { get; set; }
    }
}

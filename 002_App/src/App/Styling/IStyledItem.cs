namespace App.Styling
{
    /// <summary>
    /// A drawing element that shows a button state.
    /// </summary>
    public interface IStyledItem : global::Drawing.Anchoring.CellValue
    {
        ButtonState2 Style { get; set; }
    }
}

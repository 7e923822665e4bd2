namespace Ui.CheckableStyles
{
    public interface CheckBoxControl : global::Drawing.Anchoring.CellValue, System.ICloneable
    {
        global::ButtonStyle Style { get; set; }
        /// <summary>
        /// CheckState2 is a different type from the Windows Forms CheckState returned by
        /// RowCheckStateGetter, so moving a value between them needs an explicit conversion.
        /// </summary>
        global::CheckState2 CheckBoxState { get; set; }
    }
}

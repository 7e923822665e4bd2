namespace RadioControls
{
    using System.Windows.Forms;
    using Controls.Checkable;
    using ClickableControls;

    /// <summary>
    /// A radio button that control groups can drive: its own Checked, CheckedChanged, Click,
    /// Enabled and Visible serve the checkable and clickable contracts.
    /// </summary>
    public class CheckableRadioButton : RadioButton, ICheckable, IClickable
    {
    }
}

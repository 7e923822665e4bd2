/// <summary>
/// State of a styled element (button, header, check box).
/// </summary>
public enum ButtonState2
{
    Normal,
    Hot,
    Pressed,
    Disabled,
    Focused,
    Checked,
    Default,
    Inside,
    Outside,
}

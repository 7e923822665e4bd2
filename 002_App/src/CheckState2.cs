/// <summary>
/// State of a drawn check box.
/// </summary>
public enum CheckState2
{
    Unchecked,
    Checked,
    Indeterminate,
}

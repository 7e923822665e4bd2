namespace MenuButtons
{
    /// <summary>
    /// Which part of a MenuButton opens its menu: only the arrow (a click on the button chooses
    /// the first item), or the whole button.
    /// </summary>
    public enum MenuStyle
    {
        Split,
        DropDown
    }
}

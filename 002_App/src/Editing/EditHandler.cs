namespace Editing
{
    /// <summary>
    /// Handler of an edit in a grid; the grid keeps a field of this type but no caller sets it.
    /// </summary>
    public delegate void EditHandler(object sender, System.EventArgs e);
}

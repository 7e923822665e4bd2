namespace App.Lists
{
    /// <summary>
    /// Raised after an editor has written the value of a cell.
    /// </summary>
    public delegate void ItemEventHandler(object sender, global::Events.Base.SourceEventArgs e);
}

namespace Ui.DragDrop
{
    /// <summary>
    /// The sender is typed as GridBase2 rather than object, so handlers reach the grid without a
    /// cast.
    /// </summary>
    public delegate void DragDropHandler(global::GridControls.GridBase2 sender, System.Windows.Forms.DragEventArgs e);
}

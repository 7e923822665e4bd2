namespace Ui.EditEvents
{
    /// <summary>
    /// Handlers receive the sender and the edited matrix wrapper.
    /// </summary>
    public delegate void DragEditHandler(object sender, global::App.Graphing.Matrices.MatrixWrapper edited);
}

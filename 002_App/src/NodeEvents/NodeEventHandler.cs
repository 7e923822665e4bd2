namespace NodeEvents
{
    /// <summary>
    /// A map of the tree the handler is told about (EditableTreeView.NodeDropped).
    /// </summary>
    public delegate void NodeEventHandler(App.Graphing.Data.PageNavigator page);
}

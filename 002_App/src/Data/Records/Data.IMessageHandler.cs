namespace Values.Store
{
    /// <summary>
    /// Checks a content node, and assigns a document presenter to one.
    /// </summary>
    public interface IMessageHandler
    {
        bool Contains(global::Content.ContentNode node);
        void Assign(global::Content.ContentNode node, global::DocumentViewer.DocumentPresenter presenter);
    }
}

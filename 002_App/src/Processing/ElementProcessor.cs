using Addressing;
using App.Graphing.Addressing;
using App.Graphing.Data;
using Content;
using DocumentViewer;
using Values.Store;

namespace Processing
{
    /// <summary>
    /// What the editor does with an entry chosen in its search (Ctrl+T, EventDispatcher): a map
    /// is opened, its address shown in the page controller and its page in the map views, as the
    /// map navigation does (DebugViewer.MemoryViewPresenter).
    /// </summary>
    public class ElementProcessor : IMessageHandler
    {
        public bool Contains(ContentNode node)
        {
            return node is MapEntity;
        }

        public void Assign(ContentNode node, DocumentPresenter presenter)
        {
            MapEntity map = (MapEntity)node;
            presenter.Canvas.SetAddressValue(DataRecord.Create(map, presenter.Model.Controlled.Document));
            PageNavigator navigator = new PageNavigator(map.GetOrCreateEntity(), null);
            navigator.Document = presenter.Model.Controlled.Document;
            presenter.Document.UpdateTarget(navigator);
        }
    }
}

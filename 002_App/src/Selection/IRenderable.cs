/*
 * Zoomable view with a settable PointCollection selection, announced through a SelectionChanged
 * event of type InvokeCallback.
 */
namespace Selection
{
    using App.Graphing.Selections;
    using KeyedMapViews;
    using Events.Picking;

    public interface IRenderable : IZoomable
    {
        event InvokeCallback SelectionChanged;

        PointCollection Selection { get; set; }
    }
}

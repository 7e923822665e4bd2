namespace Selection
{
    using App.Graphing.Selections;
    using Ra33jmW4HTUiEKenrZ;
    using Events.Picking;

    public interface IRenderable : IZoomable
    {
        event InvokeCallback SelectionChanged;

        /// <summary>
        /// Writable from outside as well as observable through SelectionChanged.
        /// </summary>
        PointCollection Selection { get; set; }
    }
}

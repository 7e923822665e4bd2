namespace Mapping.Offsets
{
    /// <summary>
    /// Combines axis binding and zooming with a settable address offset.
    /// </summary>
    public interface Control2 : global::Rendering.Contracts.IAxisBound, global::KeyedMapViews.IZoomable
    {
        int AddressOffset { get; set; }
        event System.EventHandler OffsetChanged;
    }
}

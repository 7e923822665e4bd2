namespace Mapping.Offsets
{
    public interface Control2 : global::Rendering.Contracts.IAxisBound, global::Ra33jmW4HTUiEKenrZ.IZoomable
    {
        int AddressOffset { get; set; }
        event System.EventHandler OffsetChanged;
    }
}

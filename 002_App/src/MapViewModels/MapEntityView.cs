/*
 * Exposes a map entity built from a record without a dump.
 */
namespace MapViewModels
{
    public class MapEntityView : Addressing.MapEntity
    {
        public MapEntityView(SollaBex.Core.Metadata.MapData data) : base(data, null) { }
    }
}

using MapViewKeys;

namespace KeyedMapViews
{
	/// <summary>
	/// A map view that tells which of the three views it is; registries key their views by it.
	/// </summary>
	public interface IZoomable
	{
		ControlKey Type { get; }
	}
}

namespace ColorSchemedViews
{
	/// <summary>
	/// A map view that takes its colours from an options scheme. Nothing is called through it; each
	/// view has its own scheme type (see ChartBridge.DetachHandlers).
	/// </summary>
	public interface IColorScheme
	{
	}
}

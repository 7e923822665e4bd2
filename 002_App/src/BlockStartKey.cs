/*
 * Extends the map data provider with an active flag that is only stored and returned; it starts
 * false.
 */
using SollaBex.Core.Metadata;

public class BlockStartKey : App.Maps.MapDataProvider
{
	public BlockStartKey(MapData mapData, App.Dumps.DumpBuffer buffer = null) : base(mapData, buffer)
	{
	}

	public bool GetIsActive()
	{
		return this.isActive;
	}

	public void SetIsActive(bool value)
	{
		this.isActive = value;
	}

	private bool isActive;
}

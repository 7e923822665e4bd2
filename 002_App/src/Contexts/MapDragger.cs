namespace Contexts
{
	/// <summary>
	/// Raised by the 2D view when a highlighted map is clicked, with the map and the click point.
	/// </summary>
	public delegate void MapDragger(TreeNodeInfo map, System.Drawing.Point location);
}

using System;

namespace Charting
{
	/// <summary>
	/// Marks the 2D view's paint method, which its constructor finds by reflection and OnPaint
	/// calls.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class StartupMarkerAttribute : Attribute
	{
	}

}

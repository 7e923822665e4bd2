namespace SpanPlacement
{
	/// <summary>
	/// How a map's span lies in the 2D view's visible range. The 2D view names them Range (inside),
	/// Leading (runs in from the left edge) and Trailing (runs out at the right edge); the chart
	/// bridge, which builds them, calls the same cases Both, Down and Up, and Middle a map that
	/// covers the whole range.
	/// </summary>
	public enum DrawPhase
	{
		Range,
		Leading,
		Trailing,
		Middle,
		Both = Range,
		Down = Leading,
		Up = Trailing
	}
}

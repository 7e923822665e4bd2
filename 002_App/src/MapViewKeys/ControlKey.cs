namespace MapViewKeys
{
	/// <summary>
	/// The three views of the selected map that the chart bridge keeps in step: the table, the 2D
	/// dump view and the 3D editor. The other names are the ones its callers give the same views.
	/// </summary>
	public enum ControlKey
	{
		MatrixGrid,
		AddressRuler,
		MatrixEditor,
		// The chart bridge refreshes the views as Primary/Overview (the layout's third panel),
		// Secondary/Map (its second panel, the one with map highlights) and Tertiary/Detail (its
		// first panel), and builds the layout from Main, Ruler and Overview in that order.
		Main = MatrixGrid,
		Tertiary = MatrixGrid,
		Detail = MatrixGrid,
		Ruler = AddressRuler,
		Map = AddressRuler,
		Secondary = AddressRuler,
		Name = AddressRuler,
		Overview = MatrixEditor,
		Primary = MatrixEditor
	}
}

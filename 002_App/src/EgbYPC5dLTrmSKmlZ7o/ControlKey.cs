namespace EgbYPC5dLTrmSKmlZ7o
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
		Main = MatrixGrid,
		Primary = MatrixGrid,
		Ruler = AddressRuler,
		Map = AddressRuler,
		Secondary = AddressRuler,
		Name = AddressRuler,
		Overview = MatrixEditor,
		Tertiary = MatrixEditor,
		Detail = MatrixEditor
	}
}

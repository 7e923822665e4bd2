namespace GridExport
{
	public partial class SheetExporter
	{
		/// <summary>
		/// Does nothing with the object it is given; calling it has no effect.
		/// </summary>
		internal static void OnCreated(object a) { }
	}
}

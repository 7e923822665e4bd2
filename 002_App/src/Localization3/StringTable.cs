namespace Localization3
{
	/// <summary>
	/// Stand-in for the string table that the original binary hides its strings in.
	/// It decodes nothing: each id gives the placeholder "S" followed by the id.
	/// </summary>
	internal static class StringTable
	{
		internal static string GetFormatName(int id)
		{
			return "S" + id;
		}
	}
}

/*
 * Groups the string keys for view tabs under TabKeys, so callers share one spelling of each key.
 */
namespace Constants.Views
{
	internal static class ViewConstants
	{
		public static class TabKeys
		{
			public const string MapTree = "MapTree";
			public const string Preview = "Preview";
			public const string Difference = "Difference";
			public const string History = "History";
			public const string Remarks = "Remarks";
		}
	}
}

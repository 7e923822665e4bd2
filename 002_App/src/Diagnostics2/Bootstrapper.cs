namespace Diagnostics2
{
	/// <summary>
	/// Stand-in for the obfuscator's start-up hook that opens constructors; it has nothing to do.
	/// </summary>
	internal static class Bootstrapper
	{
		internal static void Initialize()
		{
		}
	}
}

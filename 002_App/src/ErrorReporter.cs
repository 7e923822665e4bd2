using System;
using System.Windows.Forms;

/// <summary>
/// The obfuscator's runtime reporter that its callers reach after a fatal message: it ends the program.
/// </summary>
internal static class ErrorReporter
{
	internal static void UHYLJksFBb()
	{
		Application.Exit();
		Environment.Exit(1);
	}

	/// <summary>
	/// Reached after the renderer's "no device" prompt; the construction goes on afterwards, so it does nothing.
	/// </summary>
	internal static void Start()
	{
	}

	/// <summary>
	/// Reached after the corrupt-project message of a session, which goes on afterwards, so it does nothing.
	/// </summary>
	internal static void Report()
	{
	}

	/// <summary>
	/// Reached when the editor presenter closes its assists; nothing is held, so it does nothing.
	/// </summary>
	internal static void ClearCache()
	{
	}
}

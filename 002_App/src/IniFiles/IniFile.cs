/*
 * Wraps the Windows kernel32 private-profile functions so callers can read and write string values
 * by section and key in one INI file, whose path is fixed when the object is built.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace IniFiles;

public partial class IniFile
{
	private readonly object filePath;

	[DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
	private static extern long WritePrivateProfileString(string section, string key, string value, string fileName);

	[DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
	private static extern int GetPrivateProfileString(string section, string key, string defaultValue, StringBuilder result, int size, string fileName);

	[MethodImpl(MethodImplOptions.NoInlining)]
	public IniFile(string path)
	{
		// Diagnostics are started before the path is stored.
		ReportIniFault();
		ConstructBase(this);
		filePath = path;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void WriteValue(string section, string key, string value)
	{
		WritePrivateProfileString(section, key, value, (string)filePath);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public string ReadValue(string section, string key)
	{
		StringBuilder stringBuilder = new StringBuilder(255);
		// A missing key yields the empty default, so callers get an empty string rather than null;
		// a value longer than the 255-character buffer comes back cut short.
		GetPrivateProfileString(section, key, "", stringBuilder, 255, (string)filePath);
		return stringBuilder.ToString();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void ReportIniFault()
	{
		Diagnostics2.Bootstrapper.Initialize();
	}
	internal static void ConstructBase(object a) { }
}

/*
 * Keeps the viewer's preferences in memory and moves them to and from an INI store. The
 * constructor fills in defaults through Discard, Load reads each key and parses it into the
 * matching property, and Save writes each property back as text. Each read or write fetches the
 * store afresh through CreateSettingsStore and casts it to IniFile, so that call must hand back an
 * IniFile. Values pass through object-typed helpers that cast back to string, int or bool.
 */
using Persistence.Storage;
using Localization;
using Ui.Layouts;
using Text.Rendering;
using IniFiles;
using System.Runtime.CompilerServices;

namespace Localization2;

public partial class ViewerSettings : IPersistable
{
	private LanguageInfo language;

	private ILayoutKind defaultLayout;

	private int mainScrollSpeed;

	private bool showEditMessage;

	private bool showOriginalMessage;

	private bool extraOption;

	private bool autoSwitchToSizable;

	private bool autoSwitchTo2DDumpView;

	public LanguageInfo Language
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return language;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			language = value;
		}
	}

	public ILayoutKind DefaultLayout
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return defaultLayout;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			defaultLayout = value;
		}
	}

	public int MainScrollSpeed
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return mainScrollSpeed;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			mainScrollSpeed = value;
		}
	}

	public bool ShowEditMessage
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return showEditMessage;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			showEditMessage = value;
		}
	}

	public bool ShowOriginalMessage
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return showOriginalMessage;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			showOriginalMessage = value;
		}
	}

	/// <summary>
	/// The extra option is the one setting reached through a get/set method pair instead of a
	/// property; Load, Save and Discard all go through these methods.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool GetExtraOption()
	{
		return extraOption;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetExtraOption(bool value)
	{
		extraOption = value;
	}

	public bool AutoSwitchToSizable
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return autoSwitchToSizable;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			autoSwitchToSizable = value;
		}
	}

	public bool AutoSwitchTo2DDumpView
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return autoSwitchTo2DDumpView;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		set
		{
			autoSwitchTo2DDumpView = value;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public ViewerSettings()
	{
		// Diagnostics start first; Discard then gives a default to every setting it touches, so a
		// fresh instance is usable before Load is called.
		ReportFault();
		ConstructBase(this);
		Discard();
	}

	/// <summary>
	/// Properties are assigned one after another, so if a parse throws partway, the earlier ones
	/// keep their new values and the later ones keep their old ones.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Load()
	{
		string languageName = (string)ReadIniValue(CreateSettingsStore(), Localization3.StringTable.GetFormatName(199484), Localization3.StringTable.GetFormatName(199496));
		Language = new MessageCatalog();
		string layoutName = (string)ReadIniValue(CreateSettingsStore(), Localization3.StringTable.GetFormatName(199516), Localization3.StringTable.GetFormatName(199528));
		// Layout text is matched case-sensitively against two names; any other text, including the
		// empty string from a missing key, falls through to AllSizable.
		if (AreEqual(layoutName, Localization3.StringTable.GetFormatName(199558)))
		{
			DefaultLayout = ILayoutKind.TabbedOne;
		}
		else if (AreEqual(layoutName, Localization3.StringTable.GetFormatName(199580)))
		{
			DefaultLayout = ILayoutKind.TwoVisible;
		}
		else
		{
			DefaultLayout = ILayoutKind.AllSizable;
		}
		// ReadValue returns an empty string for a missing key, and int.Parse and bool.Parse throw
		// FormatException on it, so every numeric and boolean key must be present and well formed.
		MainScrollSpeed = ParseInt(ReadIniValue(CreateSettingsStore(), Localization3.StringTable.GetFormatName(199604), Localization3.StringTable.GetFormatName(199616)));
		ShowEditMessage = ParseBool(ReadIniValue(CreateSettingsStore(), Localization3.StringTable.GetFormatName(199650), Localization3.StringTable.GetFormatName(199662)));
		ShowOriginalMessage = ParseBool(ReadIniValue(CreateSettingsStore(), Localization3.StringTable.GetFormatName(199696), Localization3.StringTable.GetFormatName(199708)));
		SetExtraOption(ParseBool(ReadIniValue(CreateSettingsStore(), Localization3.StringTable.GetFormatName(199750), Localization3.StringTable.GetFormatName(199762))));
		AutoSwitchTo2DDumpView = ParseBool(ReadIniValue(CreateSettingsStore(), Localization3.StringTable.GetFormatName(199804), Localization3.StringTable.GetFormatName(199816)));
		AutoSwitchToSizable = ParseBool(ReadIniValue(CreateSettingsStore(), Localization3.StringTable.GetFormatName(199864), Localization3.StringTable.GetFormatName(199876)));
	}

	/// <summary>
	/// bool.ToString writes True or False, which bool.Parse reads back regardless of case, and
	/// int.ToString round-trips through int.Parse, so these values survive a Save followed by a
	/// Load.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Save()
	{
		WriteIniValue(CreateSettingsStore(), Localization3.StringTable.GetFormatName(199918), Localization3.StringTable.GetFormatName(199930), GetLanguageName(Language));
		WriteIniValue(CreateSettingsStore(), Localization3.StringTable.GetFormatName(199950), Localization3.StringTable.GetFormatName(199962), DefaultLayout.ToString());
		WriteIniValue(CreateSettingsStore(), Localization3.StringTable.GetFormatName(199992), Localization3.StringTable.GetFormatName(200004), MainScrollSpeed.ToString());
		WriteIniValue(CreateSettingsStore(), Localization3.StringTable.GetFormatName(200038), Localization3.StringTable.GetFormatName(200050), ShowEditMessage.ToString());
		WriteIniValue(CreateSettingsStore(), Localization3.StringTable.GetFormatName(200084), Localization3.StringTable.GetFormatName(200096), ShowOriginalMessage.ToString());
		WriteIniValue(CreateSettingsStore(), Localization3.StringTable.GetFormatName(200138), Localization3.StringTable.GetFormatName(200150), GetExtraOption().ToString());
		WriteIniValue(CreateSettingsStore(), Localization3.StringTable.GetFormatName(200192), Localization3.StringTable.GetFormatName(200204), AutoSwitchTo2DDumpView.ToString());
		WriteIniValue(CreateSettingsStore(), Localization3.StringTable.GetFormatName(200252), Localization3.StringTable.GetFormatName(200264), AutoSwitchToSizable.ToString());
	}

	/// <summary>
	/// Resets language, layout, scroll speed and the edit, original and extra flags; the two
	/// auto-switch flags are not touched, so on a new instance they stay false.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Discard()
	{
		Language = new MessageCatalog();
		DefaultLayout = ILayoutKind.TabbedOne;
		MainScrollSpeed = 10;
		ShowEditMessage = false;
		SetExtraOption(true);
		ShowOriginalMessage = true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void ReportFault()
	{
		Diagnostics2.Bootstrapper.Initialize();
	}

	/// <summary>
	/// Returns the object from GetCurrentOptions unchanged; callers cast it to IniFile, so any
	/// other type throws InvalidCastException.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object CreateSettingsStore()
	{
		return SollaBex2.SollaBexLauncher.GetCurrentOptions();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object ReadIniValue(object store, object section, object key)
	{
		return ((IniFile)store).ReadValue((string)section, (string)key);
	}

	/// <summary>
	/// String equality here is ordinal and case-sensitive; two nulls compare equal.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool AreEqual(object left, object right)
	{
		return (string)left == (string)right;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static int ParseInt(object value)
	{
		return int.Parse((string)value);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static bool ParseBool(object value)
	{
		return bool.Parse((string)value);
	}

	/// <summary>
	/// A null Language throws NullReferenceException here, and because arguments are evaluated
	/// before the call, Save stops before its first write.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetLanguageName(object language)
	{
		return ((LanguageInfo)language).Name;
	}

	/// <summary>
	/// Casts the store to IniFile and the other arguments to string before handing them to
	/// WriteValue.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void WriteIniValue(object store, object section, object key, object value)
	{
		((IniFile)store).WriteValue((string)section, (string)key, (string)value);
	}
	internal static void ConstructBase(object a) { }
}

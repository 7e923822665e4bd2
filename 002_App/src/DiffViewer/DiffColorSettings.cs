/*
 * Holds the diff viewer's colour scheme and tooltip flag, starts from built-in defaults, and
 * copies them to and from the current options store as section/key pairs. Load and Save map each
 * value to a string: colours travel as their signed 32-bit ARGB integer, and the flag as a Boolean
 * string. Every public setter and Load notify listeners through SettingsChanged; Save and most of
 * Discard do not.
 */
using System;
using System.Drawing;
using SollaBex2;
using IniFiles;

namespace DiffViewer
{
	public class DiffColorSettings : global::Persistence.Storage.IPersistable
	{
		private Color backColor;
		private Color foreColor;
		private Color differenceBackColor;
		private Color differenceHigherColor;
		private Color differenceLowerColor;
		private Color selectionColor;
		private bool showDifferenceTooltips;

		public event EventHandler SettingsChanged;

		public Color BackColor
		{
			get
			{
				return this.backColor;
			}
			set
			{
				this.backColor = value;
				// Each setter raises SettingsChanged even when the new value equals the old one.
				this.RaiseChanged();
			}
		}

		public Color ForeColor
		{
			get
			{
				return this.foreColor;
			}
			set
			{
				this.foreColor = value;
				this.RaiseChanged();
			}
		}

		public Color DifferenceBackColor
		{
			get
			{
				return this.differenceBackColor;
			}
			set
			{
				this.differenceBackColor = value;
				this.RaiseChanged();
			}
		}

		public Color DifferenceHigherColor
		{
			get
			{
				return this.differenceHigherColor;
			}
			set
			{
				this.differenceHigherColor = value;
				this.RaiseChanged();
			}
		}

		public Color DifferenceLowerColor
		{
			get
			{
				return this.differenceLowerColor;
			}
			set
			{
				this.differenceLowerColor = value;
				this.RaiseChanged();
			}
		}

		public Color SelectionColor
		{
			get
			{
				return this.selectionColor;
			}
			set
			{
				this.selectionColor = value;
				this.RaiseChanged();
			}
		}

		public bool ShowDifferenceTooltips
		{
			get
			{
				return this.showDifferenceTooltips;
			}
			set
			{
				this.showDifferenceTooltips = value;
				this.RaiseChanged();
			}
		}

		/// <summary>
		/// Starts from the defaults, so an instance is usable before Load is called.
		/// </summary>
		public DiffColorSettings()
		{
			this.Discard();
		}

		/// <summary>
		/// Fields are written directly rather than through the setters, so listeners get one
		/// SettingsChanged at the end instead of one per value. A missing or non-numeric entry
		/// makes int.Parse throw partway through, leaving the earlier fields already replaced.
		/// </summary>
		public void Load()
		{
			string text;
			text = ReadSetting(Localization3.StringTable.GetFormatName(204270), Localization3.StringTable.GetFormatName(204296));
			// The stored text is a signed ARGB integer; for example "-1" is 0xFFFFFFFF, which is
			// opaque white.
			this.backColor = Color.FromArgb(int.Parse(text));
			text = ReadSetting(Localization3.StringTable.GetFormatName(204318), Localization3.StringTable.GetFormatName(204344));
			this.foreColor = Color.FromArgb(int.Parse(text));
			text = ReadSetting(Localization3.StringTable.GetFormatName(204366), Localization3.StringTable.GetFormatName(204392));
			this.differenceBackColor = Color.FromArgb(int.Parse(text));
			text = ReadSetting(Localization3.StringTable.GetFormatName(204434), Localization3.StringTable.GetFormatName(204460));
			this.differenceHigherColor = Color.FromArgb(int.Parse(text));
			text = ReadSetting(Localization3.StringTable.GetFormatName(204506), Localization3.StringTable.GetFormatName(204532));
			this.differenceLowerColor = Color.FromArgb(int.Parse(text));
			text = ReadSetting(Localization3.StringTable.GetFormatName(204576), Localization3.StringTable.GetFormatName(204602));
			this.selectionColor = Color.FromArgb(int.Parse(text));
			// bool.Parse ignores case, so it accepts the "True" or "False" that Save writes.
			this.showDifferenceTooltips = bool.Parse(ReadSetting(Localization3.StringTable.GetFormatName(204634), Localization3.StringTable.GetFormatName(204660)));
			this.RaiseChanged();
		}

		/// <summary>
		/// Writes the current values but raises no event. Color.White.ToArgb() is written as "-1",
		/// which Load turns back into the same colour.
		/// </summary>
		public void Save()
		{
			WriteSetting(Localization3.StringTable.GetFormatName(204708), Localization3.StringTable.GetFormatName(204734), this.BackColor.ToArgb().ToString());
			WriteSetting(Localization3.StringTable.GetFormatName(204756), Localization3.StringTable.GetFormatName(204782), this.foreColor.ToArgb().ToString());
			WriteSetting(Localization3.StringTable.GetFormatName(204804), Localization3.StringTable.GetFormatName(204830), this.differenceBackColor.ToArgb().ToString());
			WriteSetting(Localization3.StringTable.GetFormatName(204872), Localization3.StringTable.GetFormatName(204898), this.differenceHigherColor.ToArgb().ToString());
			WriteSetting(Localization3.StringTable.GetFormatName(204944), Localization3.StringTable.GetFormatName(204970), this.differenceLowerColor.ToArgb().ToString());
			WriteSetting(Localization3.StringTable.GetFormatName(205014), Localization3.StringTable.GetFormatName(205040), this.selectionColor.ToArgb().ToString());
			WriteSetting(Localization3.StringTable.GetFormatName(205072), Localization3.StringTable.GetFormatName(205098), this.showDifferenceTooltips.ToString());
		}

		/// <summary>
		/// Only BackColor goes through its setter, so SettingsChanged fires once, before the
		/// remaining fields are reset.
		/// </summary>
		public void Discard()
		{
			this.BackColor = Color.White;
			this.foreColor = Color.Black;
			this.differenceBackColor = Color.LightYellow;
			this.differenceHigherColor = Color.Red;
			this.differenceLowerColor = Color.Magenta;
			this.selectionColor = Color.LightBlue;
			this.showDifferenceTooltips = true;
		}

		private void RaiseChanged()
		{
			// Copying the delegate to a local keeps the null check and the call on the same value
			// even if a handler unsubscribes in between. Listeners receive null rather than an
			// EventArgs instance.
			EventHandler handler = this.SettingsChanged;
			if (handler != null)
			{
				handler(this, null);
			}
		}

		/// <summary>
		/// The launcher's current options are cast to IniFile; the cast throws if they are some
		/// other type.
		/// </summary>
		private static IniFile GetSettingsStore()
		{
			return (IniFile)SollaBexLauncher.GetCurrentOptions();
		}

		private static string ReadSetting(string section, string key)
		{
			// The cast assumes the store returns a string; a null value passes through and then
			// fails in the parse step of Load.
			return (string)GetSettingsStore().ReadValue(section, key);
		}

		private static void WriteSetting(string section, string key, string value)
		{
			GetSettingsStore().WriteValue(section, key, value);
		}
	}
}

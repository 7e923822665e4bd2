/*
 * Holds the colors and on/off flags of a grid display in one object that announces every change
 * through its Changed event. Values start from built-in defaults: the constructor calls Discard.
 * Load replaces them from the current options INI file and raises Changed once, while Save writes
 * them back without raising it. Load reads each color as a signed ARGB integer and each flag as
 * text, which is the same form Save writes. Keys come from StringTable ids, and reads and writes
 * go through SollaBexLauncher.GetCurrentOptions cast to IniFile.
 */
using IniFiles;
using Persistence.Storage;
using Localization3;
using SollaBex2;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace App.Grid5
{
	/// <summary>
	/// Subscribers to Changed get told after any single property is set, after a Load and after a
	/// Discard, so a view can repaint from the current values.
	/// </summary>
	public class GridColorScheme : IPersistable
	{
		/// <summary>
		/// Backing fields change only through the setters, Load and Discard, and each of those
		/// paths raises Changed except when a Load fails partway.
		/// </summary>
		private Color backColor;
		private Color gridColor;
		private Color originalColor;
		private Color axisTextColor;
		private Color highModifiedColor;
		private Color lowModifiedColor;
		private Color selectionRectColor;
		private Color selectionPointsColor;
		/// <summary>
		/// The three flags are stored as bool and persisted as the text bool.ToString produces.
		/// </summary>
		private bool showCursorData;
		private bool showTooltipWhileEdit;
		private bool showGrid;
		/// <summary>
		/// These fields, like showGrid, are exposed through Get/Set method pairs instead of
		/// properties, and those setters raise Changed in the same way.
		/// </summary>
		private Color deletedColor;
		private Color changedColor;
		private Color addedColor;
		private Color hoverColor;
		private Color panelColor;
		private Color textColor;
		private Color focusedPointColor;
		private Color detectedMapBackground1;
		private Color detectedMapBackground2;

		/// <summary>
		/// Each setter stores the value and raises Changed even when the new value equals the old
		/// one, so handlers may run without any visible difference.
		/// </summary>
		public Color BackColor
		{
			get
			{
				return this.backColor;
			}
			set
			{
				backColor = value;
				if (Changed != null)
				{
					// Event data is always null here and in the other raises, so handlers must not
					// read their EventArgs.
					Changed(this, null);
				}
			}
		}

		public Color GridColor
		{
			get
			{
				return this.gridColor;
			}
			set
			{
				gridColor = value;
				if (Changed != null)
				{
					Changed(this, null);
				}
			}
		}

		public Color AxisTextColor
		{
			get
			{
				return this.axisTextColor;
			}
			set
			{
				axisTextColor = value;
				if (Changed != null)
				{
					Changed(this, null);
				}
			}
		}

		public Color OriginalColor
		{
			get
			{
				return this.originalColor;
			}
			set
			{
				originalColor = value;
				if (Changed != null)
				{
					Changed(this, null);
				}
			}
		}

		public Color HighModifiedColor
		{
			get
			{
				return this.highModifiedColor;
			}
			set
			{
				highModifiedColor = value;
				if (Changed != null)
				{
					Changed(this, null);
				}
			}
		}

		public Color LowModifiedColor
		{
			get
			{
				return this.lowModifiedColor;
			}
			set
			{
				lowModifiedColor = value;
				if (Changed != null)
				{
					Changed(this, null);
				}
			}
		}

		public Color SelectionRectColor
		{
			get
			{
				return this.selectionRectColor;
			}
			set
			{
				selectionRectColor = value;
				if (Changed != null)
				{
					Changed(this, null);
				}
			}
		}

		public Color SelectionPointsColor
		{
			get
			{
				return this.selectionPointsColor;
			}
			set
			{
				selectionPointsColor = value;
				if (Changed != null)
				{
					Changed(this, null);
				}
			}
		}

		/// <summary>
		/// Controls whether cursor data is shown and defaults to true in Discard.
		/// </summary>
		public bool ShowCursorData
		{
			get
			{
				return this.showCursorData;
			}
			set
			{
				showCursorData = value;
				if (Changed != null)
				{
					Changed(this, null);
				}
			}
		}

		public bool ShowTooltipWhileEdit
		{
			get
			{
				return this.showTooltipWhileEdit;
			}
			set
			{
				showTooltipWhileEdit = value;
				if (Changed != null)
				{
					Changed(this, null);
				}
			}
		}

		/// <summary>
		/// Read half of the ShowGrid pair, returning the field unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public bool GetShowGrid()
		{
			return this.showGrid;
		}

		/// <summary>
		/// Write half of the ShowGrid pair; it raises Changed after storing, just like the property
		/// setters.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public void SetShowGrid(bool a)
		{
			showGrid = a;
			if (Changed != null)
			{
				Changed(this, null);
			}
		}

		/// <summary>
		/// Read half of the DeletedColor pair; its default from Discard has alpha 153.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public Color GetDeletedColor()
		{
			return this.deletedColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public void SetDeletedColor(Color a)
		{
			deletedColor = a;
			if (Changed != null)
			{
				Changed(this, null);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public Color GetChangedColor()
		{
			return this.changedColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public void SetChangedColor(Color a)
		{
			changedColor = a;
			if (Changed != null)
			{
				Changed(this, null);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public Color GetAddedColor()
		{
			return this.addedColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public void SetAddedColor(Color a)
		{
			addedColor = a;
			if (Changed != null)
			{
				Changed(this, null);
			}
		}

		/// <summary>
		/// Read half of the HoverColor pair; by default it has the same alpha 153 as the deleted,
		/// changed and added colors.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public Color GetHoverColor()
		{
			return this.hoverColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public void SetHoverColor(Color a)
		{
			hoverColor = a;
			if (Changed != null)
			{
				Changed(this, null);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public Color GetPanelColor()
		{
			return this.panelColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public void SetPanelColor(Color a)
		{
			panelColor = a;
			if (Changed != null)
			{
				Changed(this, null);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public Color GetTextColor()
		{
			return this.textColor;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public void SetTextColor(Color a)
		{
			textColor = a;
			if (Changed != null)
			{
				Changed(this, null);
			}
		}

		/// <summary>
		/// Defaults to Magenta, the same color Discard gives LowModifiedColor.
		/// </summary>
		public Color FocusedPointColor
		{
			get
			{
				return this.focusedPointColor;
			}
			set
			{
				focusedPointColor = value;
				if (Changed != null)
				{
					Changed(this, null);
				}
			}
		}

		/// <summary>
		/// The two detected-map backgrounds differ by default only in blue, 25 against 50, with
		/// alpha 153 and the same red and green.
		/// </summary>
		public Color DetectedMapBackground1
		{
			get
			{
				return this.detectedMapBackground1;
			}
			set
			{
				detectedMapBackground1 = value;
				if (Changed != null)
				{
					Changed(this, null);
				}
			}
		}

		public Color DetectedMapBackground2
		{
			get
			{
				return this.detectedMapBackground2;
			}
			set
			{
				detectedMapBackground2 = value;
				if (Changed != null)
				{
					Changed(this, null);
				}
			}
		}

		/// <summary>
		/// Raised once per single setter call and once at the end of Load or Discard; Save never
		/// raises it.
		/// </summary>
		public event EventHandler Changed;

		/// <summary>
		/// Subscribers cannot exist yet, so the Changed raise inside Discard finds a null event and
		/// does nothing here.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public GridColorScheme()
		{
			Discard();
		}

		/// <summary>
		/// Overwrites every field from the options file, one key pair per field, then raises
		/// Changed once. The parse calls throw on text they cannot read and nothing here catches
		/// it, so fields already read keep their new values, the rest keep their old ones, and
		/// Changed is not raised.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Load()
		{
			// Color.FromArgb(int) unpacks a 32-bit ARGB value; for example -8355712 is 0xFF808080,
			// giving alpha 255 and red, green and blue 128 each, which matches Color.Gray.
			backColor = Color.FromArgb(int.Parse(((IniFile)SollaBexLauncher.GetCurrentOptions()).ReadValue(StringTable.GetFormatName(200306), StringTable.GetFormatName(200334))));
			gridColor = Color.FromArgb(int.Parse(((IniFile)SollaBexLauncher.GetCurrentOptions()).ReadValue(StringTable.GetFormatName(200356), StringTable.GetFormatName(200384))));
			axisTextColor = Color.FromArgb(int.Parse(((IniFile)SollaBexLauncher.GetCurrentOptions()).ReadValue(StringTable.GetFormatName(200406), StringTable.GetFormatName(200434))));
			originalColor = Color.FromArgb(int.Parse(((IniFile)SollaBexLauncher.GetCurrentOptions()).ReadValue(StringTable.GetFormatName(200464), StringTable.GetFormatName(200492))));
			highModifiedColor = Color.FromArgb(int.Parse(((IniFile)SollaBexLauncher.GetCurrentOptions()).ReadValue(StringTable.GetFormatName(200522), StringTable.GetFormatName(200550))));
			lowModifiedColor = Color.FromArgb(int.Parse(((IniFile)SollaBexLauncher.GetCurrentOptions()).ReadValue(StringTable.GetFormatName(200588), StringTable.GetFormatName(200616))));
			selectionRectColor = Color.FromArgb(int.Parse(((IniFile)SollaBexLauncher.GetCurrentOptions()).ReadValue(StringTable.GetFormatName(200652), StringTable.GetFormatName(200680))));
			selectionPointsColor = Color.FromArgb(int.Parse(((IniFile)SollaBexLauncher.GetCurrentOptions()).ReadValue(StringTable.GetFormatName(200720), StringTable.GetFormatName(200748))));
			// bool.Parse accepts "True" and "False" in any letter case, so it reads what Save
			// writes.
			showCursorData = bool.Parse(((IniFile)SollaBexLauncher.GetCurrentOptions()).ReadValue(StringTable.GetFormatName(200792), StringTable.GetFormatName(200820)));
			showTooltipWhileEdit = bool.Parse(((IniFile)SollaBexLauncher.GetCurrentOptions()).ReadValue(StringTable.GetFormatName(200852), StringTable.GetFormatName(200880)));
			showGrid = bool.Parse(((IniFile)SollaBexLauncher.GetCurrentOptions()).ReadValue(StringTable.GetFormatName(200924), StringTable.GetFormatName(200952)));
			deletedColor = Color.FromArgb(int.Parse(((IniFile)SollaBexLauncher.GetCurrentOptions()).ReadValue(StringTable.GetFormatName(200988), StringTable.GetFormatName(201016))));
			changedColor = Color.FromArgb(int.Parse(((IniFile)SollaBexLauncher.GetCurrentOptions()).ReadValue(StringTable.GetFormatName(201050), StringTable.GetFormatName(201078))));
			addedColor = Color.FromArgb(int.Parse(((IniFile)SollaBexLauncher.GetCurrentOptions()).ReadValue(StringTable.GetFormatName(201112), StringTable.GetFormatName(201140))));
			hoverColor = Color.FromArgb(int.Parse(((IniFile)SollaBexLauncher.GetCurrentOptions()).ReadValue(StringTable.GetFormatName(201172), StringTable.GetFormatName(201200))));
			panelColor = Color.FromArgb(int.Parse(((IniFile)SollaBexLauncher.GetCurrentOptions()).ReadValue(StringTable.GetFormatName(201232), StringTable.GetFormatName(201260))));
			textColor = Color.FromArgb(int.Parse(((IniFile)SollaBexLauncher.GetCurrentOptions()).ReadValue(StringTable.GetFormatName(201300), StringTable.GetFormatName(201328))));
			focusedPointColor = Color.FromArgb(int.Parse(((IniFile)SollaBexLauncher.GetCurrentOptions()).ReadValue(StringTable.GetFormatName(201366), StringTable.GetFormatName(201394))));
			detectedMapBackground1 = Color.FromArgb(int.Parse(((IniFile)SollaBexLauncher.GetCurrentOptions()).ReadValue(StringTable.GetFormatName(201432), StringTable.GetFormatName(201460))));
			detectedMapBackground2 = Color.FromArgb(int.Parse(((IniFile)SollaBexLauncher.GetCurrentOptions()).ReadValue(StringTable.GetFormatName(201508), StringTable.GetFormatName(201536))));
			// A single notification follows all the assignments, so handlers see a complete set of
			// values rather than a half-loaded one.
			if (Changed != null)
			{
				Changed(this, null);
			}
		}

		/// <summary>
		/// Writes every field through WriteValue without raising Changed. Colors go out as
		/// ToArgb().ToString(), a signed decimal such as -8355712 for Color.Gray, and flags go out
		/// as "True" or "False", both of which Load can parse back.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Save()
		{
			((IniFile)SollaBexLauncher.GetCurrentOptions()).WriteValue(StringTable.GetFormatName(201584), StringTable.GetFormatName(201612), backColor.ToArgb().ToString());
			((IniFile)SollaBexLauncher.GetCurrentOptions()).WriteValue(StringTable.GetFormatName(201634), StringTable.GetFormatName(201662), gridColor.ToArgb().ToString());
			((IniFile)SollaBexLauncher.GetCurrentOptions()).WriteValue(StringTable.GetFormatName(201684), StringTable.GetFormatName(201712), axisTextColor.ToArgb().ToString());
			((IniFile)SollaBexLauncher.GetCurrentOptions()).WriteValue(StringTable.GetFormatName(201742), StringTable.GetFormatName(201770), originalColor.ToArgb().ToString());
			((IniFile)SollaBexLauncher.GetCurrentOptions()).WriteValue(StringTable.GetFormatName(201800), StringTable.GetFormatName(201828), highModifiedColor.ToArgb().ToString());
			((IniFile)SollaBexLauncher.GetCurrentOptions()).WriteValue(StringTable.GetFormatName(201866), StringTable.GetFormatName(201894), lowModifiedColor.ToArgb().ToString());
			((IniFile)SollaBexLauncher.GetCurrentOptions()).WriteValue(StringTable.GetFormatName(201930), StringTable.GetFormatName(201958), selectionRectColor.ToArgb().ToString());
			((IniFile)SollaBexLauncher.GetCurrentOptions()).WriteValue(StringTable.GetFormatName(201998), StringTable.GetFormatName(202026), selectionPointsColor.ToArgb().ToString());
			((IniFile)SollaBexLauncher.GetCurrentOptions()).WriteValue(StringTable.GetFormatName(202070), StringTable.GetFormatName(202098), showCursorData.ToString());
			((IniFile)SollaBexLauncher.GetCurrentOptions()).WriteValue(StringTable.GetFormatName(202130), StringTable.GetFormatName(202158), showTooltipWhileEdit.ToString());
			((IniFile)SollaBexLauncher.GetCurrentOptions()).WriteValue(StringTable.GetFormatName(202202), StringTable.GetFormatName(202230), showGrid.ToString());
			((IniFile)SollaBexLauncher.GetCurrentOptions()).WriteValue(StringTable.GetFormatName(202266), StringTable.GetFormatName(202294), deletedColor.ToArgb().ToString());
			((IniFile)SollaBexLauncher.GetCurrentOptions()).WriteValue(StringTable.GetFormatName(202328), StringTable.GetFormatName(202356), changedColor.ToArgb().ToString());
			((IniFile)SollaBexLauncher.GetCurrentOptions()).WriteValue(StringTable.GetFormatName(202390), StringTable.GetFormatName(202418), addedColor.ToArgb().ToString());
			((IniFile)SollaBexLauncher.GetCurrentOptions()).WriteValue(StringTable.GetFormatName(202450), StringTable.GetFormatName(202478), hoverColor.ToArgb().ToString());
			((IniFile)SollaBexLauncher.GetCurrentOptions()).WriteValue(StringTable.GetFormatName(202510), StringTable.GetFormatName(202538), panelColor.ToArgb().ToString());
			((IniFile)SollaBexLauncher.GetCurrentOptions()).WriteValue(StringTable.GetFormatName(202578), StringTable.GetFormatName(202606), textColor.ToArgb().ToString());
			((IniFile)SollaBexLauncher.GetCurrentOptions()).WriteValue(StringTable.GetFormatName(202644), StringTable.GetFormatName(202672), focusedPointColor.ToArgb().ToString());
			((IniFile)SollaBexLauncher.GetCurrentOptions()).WriteValue(StringTable.GetFormatName(202710), StringTable.GetFormatName(202738), detectedMapBackground1.ToArgb().ToString());
			((IniFile)SollaBexLauncher.GetCurrentOptions()).WriteValue(StringTable.GetFormatName(202786), StringTable.GetFormatName(202814), detectedMapBackground2.ToArgb().ToString());
		}

		/// <summary>
		/// Resets every field to the built-in defaults and raises Changed once; the constructor
		/// also uses it to set up a new instance.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Discard()
		{
			// The three-argument FromArgb gives full alpha 255, so this dark gray background is
			// opaque.
			backColor = Color.FromArgb(40, 40, 40);
			gridColor = Color.Gray;
			originalColor = Color.FromArgb(220, 220, 200);
			axisTextColor = Color.Gray;
			highModifiedColor = Color.Red;
			lowModifiedColor = Color.Magenta;
			selectionRectColor = Color.DarkGreen;
			selectionPointsColor = Color.LightGreen;
			showCursorData = true;
			showTooltipWhileEdit = true;
			// The grid starts hidden, while cursor data and edit tooltips start enabled.
			showGrid = false;
			// The four-argument form puts alpha first; 153 of 255 gives these marker colors 60
			// percent opacity, so they blend with what is drawn beneath them.
			deletedColor = Color.FromArgb(153, 20, 20, 180);
			changedColor = Color.FromArgb(153, 20, 50, 230);
			addedColor = Color.FromArgb(153, 55, 180, 25);
			hoverColor = Color.FromArgb(153, 80, 180, 180);
			// Panel and text default to opaque White and Black, unlike the translucent marker
			// colors above.
			panelColor = Color.White;
			textColor = Color.Black;
			focusedPointColor = Color.Magenta;
			detectedMapBackground1 = Color.FromArgb(153, 204, 180, 25);
			detectedMapBackground2 = Color.FromArgb(153, 204, 180, 50);
			// As in Load, notification comes only after every default is in place.
			if (Changed != null)
			{
				Changed(this, null);
			}
		}
	}
}

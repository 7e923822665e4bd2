/*
 * Holds the graph viewer's colors, editing and rotation sensitivities, and info-display flags, and
 * persists them to the application's INI options. Each property setter stores its value and raises
 * SettingsChanged, so listeners can redraw after any single change. Discard, Load and Save touch
 * the backing fields or properties as a block: Discard and Load overwrite every field and raise
 * SettingsChanged once at the end, while Save only writes the current values out and raises
 * nothing. Section names for the INI file come from StringTable lookups, and keys are fixed
 * strings shared by Load and Save.
 */
using System;
using System.Linq;
using System.Drawing;
using Persistence.Storage;
using IniFiles;
using Localization3;
using SollaBex2;
using System.Drawing.Drawing2D;

namespace App.Graphing.Styling
{
    /// <summary>
    /// Construction calls Discard, so every instance starts from the built-in defaults until Load
    /// is called explicitly.
    /// </summary>
    public class ViewerSettings : IPersistable
    { 
        #region Layout properties
        private Color backColor;
        /// <summary>
        /// Like every setter in this region, it does not compare against the old value, so
        /// assigning the same color still raises SettingsChanged.
        /// </summary>
        public Color BackColor
        {
            get { return this.backColor; }
            set
            {
                this.backColor = value;
                if (this.SettingsChanged != null)
                    this.SettingsChanged(this, null);
            }
        }
        private Color axisBorderColor;
        public Color AxisBorderColor
        {
            get { return this.axisBorderColor; }
            set
            {
                this.axisBorderColor = value;
                if (this.SettingsChanged != null)
                    this.SettingsChanged(this, null);
            }
        }
        private Color axisInnerColor;
        public Color AxisInnerColor
        {
            get { return this.axisInnerColor; }
            set
            {
                this.axisInnerColor = value;
                if (this.SettingsChanged != null)
                    this.SettingsChanged(this, null);
            }
        }
        private Color axisTextColor;
        public Color AxisTextColor
        {
            get { return this.axisTextColor; }
            set
            {
                this.axisTextColor = value;
                if (this.SettingsChanged != null)
                    this.SettingsChanged(this, null);
            }
        }
        private Color linesColor;
        public Color LinesColor
        {
            get { return this.linesColor; }
            set
            {
                this.linesColor = value;
                if (this.SettingsChanged != null)
                    this.SettingsChanged(this, null);
            }
        }
        private Color cursorColor;
        public Color CursorColor
        {
            get { return this.cursorColor; }
            set
            {
                this.cursorColor = value;
                if (this.SettingsChanged != null)
                    this.SettingsChanged(this, null);
            }
        }
        private Color selectionColor;
        public Color SelectionColor
        {
            get { return this.selectionColor; }
            set
            {
                this.selectionColor = value;
                if (this.SettingsChanged != null)
                    this.SettingsChanged(this, null);
            }
        }
        private int editingSensivity;
        /// <summary>
        /// The setter accepts any int, including zero or negative values; no range is enforced
        /// here.
        /// </summary>
        public int EditingSensivity
        {
            get { return this.editingSensivity; }
            set
            {
                this.editingSensivity = value;
                if (this.SettingsChanged != null)
                    this.SettingsChanged(this, null);
            }
        }
        private int rotationSensivity;
        public int RotationSensivity
        {
            get { return this.rotationSensivity; }
            set
            {
                this.rotationSensivity = value;
                if (this.SettingsChanged != null)
                    this.SettingsChanged(this, null);
            }
        }
        private bool showInfoInViewMode;
        public bool ShowInfoInViewMode
        {
            get { return this.showInfoInViewMode; }
            set
            {
                this.showInfoInViewMode = value;
                if (this.SettingsChanged != null)
                    this.SettingsChanged(this, null);
            }
        }
        private bool showInfoWhileEdit;
        public bool ShowInfoWhileEdit
        {
            get { return this.showInfoWhileEdit; }
            set
            {
                this.showInfoWhileEdit = value;
                if (this.SettingsChanged != null)
                    this.SettingsChanged(this, null);
            }
        }
        /// <summary>
        /// Raised with null event arguments, so handlers must read the new values from the sender
        /// rather than from the EventArgs.
        /// </summary>
        public event EventHandler SettingsChanged;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor creates new instance of ViewerSettings class with default settings
        /// </summary>
        public ViewerSettings()
        {
            // SettingsChanged cannot have subscribers yet inside the constructor, so the event
            // raised at the end of Discard reaches no one here.
            Discard();
        }
        #endregion

        #region Discard function
        /// <summary>
        /// Reset all layout settings to defaults. This function just set values,
        /// Save() function need to be called to save changes to application
        /// </summary>
        public void Discard()
        {
            // Backing fields are assigned instead of properties so that listeners receive one
            // SettingsChanged at the end instead of one per setting.
            this.backColor = Color.White;
            this.axisBorderColor = Color.Black;
            this.axisInnerColor = Color.Gray;
            this.axisTextColor = Color.Black;
            this.linesColor = Color.Black;
            // The three-argument overload gives an opaque color with alpha 255, red 200, green 255
            // and blue 255.
            this.cursorColor = Color.FromArgb(200, 255, 255);
            this.selectionColor = Color.FromArgb(200, 255, 255);
            this.editingSensivity = 10;
            this.rotationSensivity = 10;
            this.showInfoInViewMode = true;
            this.showInfoWhileEdit = true;
            if (this.SettingsChanged != null)
                this.SettingsChanged(this, null);
        }
        #endregion

        #region Load
        /// <summary>
        /// Load layout settings from configuration file
        /// </summary>
        public void Load()
        {
            // The cast throws InvalidCastException if the current options object is not an
            // IniFile.
            IniFile settings = (IniFile)SollaBexLauncher.GetCurrentOptions();
            String strProperty;

            // Each read is parsed immediately, so if a value is missing or malformed, the parse
            // throws and stops the load partway. Fields assigned before that point keep their new
            // values, later ones keep their old values, and SettingsChanged is not raised.
            strProperty = settings.ReadValue(StringTable.GetFormatName(202862), "UiBackColor");
            // Colors are stored as the signed 32-bit ARGB integer, so opaque white round-trips as
            // "-1": Save writes White.ToArgb() as -1, and FromArgb(-1) rebuilds alpha, red, green
            // and blue all 255.
            this.backColor = Color.FromArgb(Int32.Parse(strProperty));

            strProperty = settings.ReadValue(StringTable.GetFormatName(202916), "UiAxisBorderColor");
            this.axisBorderColor = Color.FromArgb(Int32.Parse(strProperty));

            strProperty = settings.ReadValue(StringTable.GetFormatName(202982), "UiAxisInnerColor");
            this.axisInnerColor = Color.FromArgb(Int32.Parse(strProperty));

            strProperty = settings.ReadValue(StringTable.GetFormatName(203046), "UiAxisTextColor");
            this.axisTextColor = Color.FromArgb(Int32.Parse(strProperty));

            strProperty = settings.ReadValue(StringTable.GetFormatName(203108), "UiLinesColor");
            this.linesColor = Color.FromArgb(Int32.Parse(strProperty));

            strProperty = settings.ReadValue(StringTable.GetFormatName(203164), "UiCursorColor");
            this.cursorColor = Color.FromArgb(Int32.Parse(strProperty));

            strProperty = settings.ReadValue(StringTable.GetFormatName(203222), "UiSelectionColor");
            this.selectionColor = Color.FromArgb(Int32.Parse(strProperty));

            strProperty = settings.ReadValue(StringTable.GetFormatName(203286), "UiEditingSensivity");
            this.editingSensivity = Int32.Parse(strProperty);

            strProperty = settings.ReadValue(StringTable.GetFormatName(203354), "UiRotationSensivity");
            this.rotationSensivity = Int32.Parse(strProperty);

            strProperty = settings.ReadValue(StringTable.GetFormatName(203424), "UiInfoViewMode");
            // Boolean.Parse ignores case and accepts the "True" or "False" text that bool.ToString
            // writes in Save.
            this.showInfoInViewMode = Boolean.Parse(strProperty);

            strProperty = settings.ReadValue(StringTable.GetFormatName(203496), "UiInfoEditMode");
            this.showInfoWhileEdit = Boolean.Parse(strProperty);

            // Raised once after all eleven fields are read, so listeners see a consistent set
            // rather than a mix of old and new values.
            if (this.SettingsChanged != null)
                this.SettingsChanged(this, null);
        }
        #endregion

        #region Save
        /// <summary>
        /// Save current layout setting to configuration file
        /// </summary>
        public void Save()
        {
            // The options object is fetched on each call, so Save and Load work on whatever
            // options instance the launcher currently returns.
            IniFile settings = (IniFile)SollaBexLauncher.GetCurrentOptions();
            // Values are read through the public properties and written as text. Colors become
            // their decimal ARGB integer and booleans become "True" or "False", matching what Load
            // parses back.
            settings.WriteValue(StringTable.GetFormatName(203566), "UiBackColor", this.BackColor.ToArgb().ToString());
            settings.WriteValue(StringTable.GetFormatName(203620), "UiAxisBorderColor", this.AxisBorderColor.ToArgb().ToString());
            settings.WriteValue(StringTable.GetFormatName(203686), "UiAxisInnerColor", this.AxisInnerColor.ToArgb().ToString());
            settings.WriteValue(StringTable.GetFormatName(203750), "UiAxisTextColor", this.AxisTextColor.ToArgb().ToString());
            settings.WriteValue(StringTable.GetFormatName(203812), "UiLinesColor", this.LinesColor.ToArgb().ToString());
            settings.WriteValue(StringTable.GetFormatName(203868), "UiCursorColor", this.CursorColor.ToArgb().ToString());
            settings.WriteValue(StringTable.GetFormatName(203926), "UiSelectionColor", this.SelectionColor.ToArgb().ToString());
            settings.WriteValue(StringTable.GetFormatName(203990), "UiEditingSensivity", this.EditingSensivity.ToString());
            settings.WriteValue(StringTable.GetFormatName(204058), "UiRotationSensivity", this.RotationSensivity.ToString());
            settings.WriteValue(StringTable.GetFormatName(204128), "UiInfoViewMode", this.ShowInfoInViewMode.ToString());
            // Save does not raise SettingsChanged, because it only copies the current values out
            // and leaves this object's state unchanged.
            settings.WriteValue(StringTable.GetFormatName(204200), "UiInfoEditMode", this.ShowInfoWhileEdit.ToString());
        }
        #endregion
    }
}

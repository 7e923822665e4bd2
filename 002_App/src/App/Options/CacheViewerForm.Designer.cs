using System.Collections.Generic;
using System.Windows.Forms;

namespace App.Options
{
    public partial class CacheViewerForm : Form, App.Dialogs.IDialog
    {
        private Dictionary<Indexing.ResourceIndex, global::Persistence.Storage.IPersistable> entries;
        private object cacheOwner;
        private object disposableHandle;
        private TabControl slot003;
        private TabPage slot004;
        private TabPage slot005;
        private GroupBox slot006;
        private TabPage slot007;
        private TabPage slot008;
        private Label pageTitle;
        private Label slot010;
        private Label pageHeader;
        private Label slot012;
        private Label footerText;
        private Label slot014;
        private Label linkUrl;
        private Label slot016;
        private Label imagePath;
        private Label slot018;
        private CheckBox sectionTitle;
        private Label slot020;
        private Label slot021;
        private Button slot022;
        private Button slot023;
        private Label slot024;
        private Label slot025;
        private GroupBox slot026;
        private Label menuLabel;
        private Label captionLabel;
        private Label slot029;
        private Label slot030;
        private Label slot031;
        private Label slot032;
        private Label slot033;
        private Label slot034;
        private Label hintText;
        private Label slot036;
        private Label buttonCaption;
        private Label slot038;
        private Label slot039;
        private Label detailLabel;
        private Label emptyMessage;
        private Label slot042;
        private CheckBox groupName;
        private CheckBox accessLabel;
        private Label slot045;
        private GroupBox slot046;
        private Label searchQuery;
        private Label slot048;
        private Label reportTitle;
        private Label slot050;
        private Label dateFormat;
        private Label slot052;
        private Label slot053;
        private Label slot054;
        private Label columnName;
        private Label slot056;
        private Label filterText;
        private Label slot058;
        private Label slot059;
        private Label iconName;
        private Label slot061;
        private CheckBox backupFolder;
        private CheckBox errorText;
        private Label slot064;
        private TrackBar slot065;
        private TrackBar fileName;
        private Label slot067;
        private GroupBox slot068;
        private ComboBox modeComboBox;
        private Label slot070;
        private ComboBox slot071;
        private Label slot072;
        private ColorDialog hostControl;
        private Button slot074;
        private CheckBox slot075;
        private TrackBar linkLabel;
        private Label slot077;
        private CheckBox previewPath;
        private GroupBox slot079;
        private Label cacheFolder;
        private Label slot081;
        private Label logPath;
        private Label slot083;
        private Label outputPath;
        private Label slot085;
        private Label slot086;
        private Label slot087;
        private Label headingText;
        private Label slot089;
        private Label colorName;
        private Label noteLabel;
        private Label clearLabel;
        private Label slot093;
        private GroupBox slot094;
        private CheckBox dialogTitle;
        private CheckBox profileName;
        private Label localeCode;
        private Label slot098;
        private Label pathPattern;
        private Label slot100;
        private GroupBox slot101;
        private CheckBox exportFormat;
        private CheckBox slot103;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CacheViewerForm()
        {
            disposableHandle = null;
            InitializeComponent();
            SetColorDialogAllowFullOpen(hostControl, true);
            SetColorDialogAnyColor(hostControl, true);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public new void Show()
        {
            entries = SollaBex2.SollaBexLauncher.LoadSettings();
            ShowControl(this);
            LoadEntries();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadEntries()
        {
            try
            {
                Localization2.ViewerSettings setting = entries[Indexing.ResourceIndex.General] as Localization2.ViewerSettings;
                if (setting == null) throw new KeyNotFoundException(Localization3.StringTable.GetFormatName(189630));

                DiffViewer.DiffColorSettings diffColors = entries[Indexing.ResourceIndex.DiffColors] as DiffViewer.DiffColorSettings;
                if (diffColors == null) throw new KeyNotFoundException(Localization3.StringTable.GetFormatName(189680));

                App.Grid5.GridColorScheme chartColors = entries[Indexing.ResourceIndex.Chart] as App.Grid5.GridColorScheme;
                if (chartColors == null) throw new KeyNotFoundException(Localization3.StringTable.GetFormatName(189724));

                App.Graphing.Styling.ViewerSettings navigation = entries[Indexing.ResourceIndex.Navigation] as App.Graphing.Styling.ViewerSettings;
                if (navigation == null) throw new KeyNotFoundException(Localization3.StringTable.GetFormatName(189764));

                if (AreStringsEqual(LowerCaseText(GetLanguageName(GetOptionsLanguage(setting))), Localization3.StringTable.GetFormatName(189804)))
                {
                    SetListSelectedIndex(modeComboBox, 0);
                }

                if (GetDefaultLayout(setting) == global::Ui.Layouts.ILayoutKind.TabbedOne)
                {
                    SetListSelectedIndex(slot071, 0);
                }
                else if (GetDefaultLayout(setting) == global::Ui.Layouts.ILayoutKind.AllSizable)
                {
                    SetListSelectedIndex(slot071, 1);
                }

                if (GetMainScrollSpeed(setting) > GetTrackBarMaximum(linkLabel))
                {
                    SetMainScrollSpeed(setting, GetTrackBarMaximum(linkLabel));
                }
                if (GetMainScrollSpeed(setting) < GetTrackBarMinimum(linkLabel))
                {
                    SetMainScrollSpeed(setting, GetTrackBarMinimum(linkLabel));
                }
                SetTrackBarValue(linkLabel, GetMainScrollSpeed(setting));

                SetCheckBoxChecked(previewPath, GetShowEditMessage(setting));
                SetCheckBoxChecked(dialogTitle, IsOptionsStateActive(setting));
                SetCheckBoxChecked(profileName, GetShowOriginalMessage(setting));
                SetCheckBoxChecked(exportFormat, GetAutoSwitchTo2DDumpView(setting));
                SetCheckBoxChecked(slot103, GetAutoSwitchToSizable(setting));

                SetControlBackColor(imagePath, GetDifferenceViewBackColor(diffColors));
                SetControlBackColor(footerText, GetDifferenceBackColor(diffColors));
                SetControlBackColor(pageHeader, GetDifferenceHigherColor(diffColors));
                SetControlBackColor(pageTitle, GetDifferenceLowerColor(diffColors));
                SetControlBackColor(linkUrl, GetDifferenceForeColor(diffColors));
                SetControlBackColor(slot020, diffColors.SelectionColor);
                SetCheckBoxChecked(sectionTitle, GetShowDifferenceTooltips(diffColors));

                SetControlBackColor(slot033, GetChartAxisTextColor(chartColors));
                SetControlBackColor(buttonCaption, GetChartBackColor(chartColors));
                SetControlBackColor(slot031, GetChartHighModifiedColor(chartColors));
                SetControlBackColor(slot029, GetChartLowModifiedColor(chartColors));
                SetControlBackColor(hintText, GetChartGridColor(chartColors));
                SetControlBackColor(menuLabel, GetChartOriginalColor(chartColors));
                SetControlBackColor(slot039, GetChartSelectionPointsColor(chartColors));
                SetControlBackColor(emptyMessage, GetChartSelectionRectColor(chartColors));
                SetCheckBoxChecked(accessLabel, GetShowChartCursorData(chartColors));
                SetCheckBoxChecked(groupName, GetShowChartTooltipWhileEdit(chartColors));
                SetCheckBoxChecked(slot075, GetChartStateFlag(chartColors));
                SetControlBackColor(headingText, GetChartDerivedColorA(chartColors));
                SetControlBackColor(slot086, GetChartDerivedColorB(chartColors));
                SetControlBackColor(pathPattern, GetDetectedMapBackground1(chartColors));
                SetControlBackColor(localeCode, GetDetectedMapBackground2(chartColors));
                SetControlBackColor(cacheFolder, GetChartDerivedColorC(chartColors));
                SetControlBackColor(outputPath, GetChartDerivedColorD(chartColors));
                SetControlBackColor(logPath, GetChartDerivedColorE(chartColors));
                SetControlBackColor(clearLabel, GetChartDerivedColorF(chartColors));
                SetControlBackColor(colorName, GetChartFocusedPointColor(chartColors));

                SetControlBackColor(columnName, GetNavigationAxisBorderColor(navigation));
                SetControlBackColor(slot053, GetNavigationAxisInnerColor(navigation));
                SetControlBackColor(dateFormat, GetNavigationAxisTextColor(navigation));
                SetControlBackColor(filterText, GetNavigationBackColor(navigation));
                SetControlBackColor(searchQuery, GetNavigationCursorColor(navigation));
                SetControlBackColor(reportTitle, GetNavigationLinesColor(navigation));
                SetControlBackColor(iconName, GetNavigationSelectionColor(navigation));
                SetCheckBoxChecked(errorText, GetShowNavigationInfoInViewMode(navigation));
                SetCheckBoxChecked(backupFolder, GetShowNavigationInfoWhileEdit(navigation));

                if (GetNavigationRotationSensitivity(navigation) < 1)
                {
                    SetNavigationRotationSensitivity(navigation, 1);
                }
                SetTrackBarMinimum(fileName, 1);
                SetTrackBarValue(fileName, GetNavigationRotationSensitivity(navigation) > 50 ? 50 : GetNavigationRotationSensitivity(navigation));

                if (GetNavigationEditingSensitivity(navigation) < 1)
                {
                    SetNavigationEditingSensitivity(navigation, 1);
                }
                SetTrackBarMinimum(slot065, 1);
                SetTrackBarValue(slot065, GetNavigationEditingSensitivity(navigation) > 50 ? 50 : GetNavigationEditingSensitivity(navigation));
            }
            catch (KeyNotFoundException)
            {
                ShowMessageDialog(Localization3.StringTable.GetFormatName(189822));
                HideControl(this);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void HandleNoOp(object sender, System.EventArgs e)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnCacheRefresh(object sender, System.EventArgs e)
        {
            SetColorDialogColor(hostControl, GetControlBackColor(imagePath));
            ShowCommonDialog(hostControl, this);
            SetControlBackColor(imagePath, GetColorDialogColor(hostControl));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnCacheSelection(object sender, System.EventArgs e)
        {
            SetColorDialogColor(hostControl, GetControlBackColor(linkUrl));
            ShowCommonDialog(hostControl, this);
            SetControlBackColor(linkUrl, GetColorDialogColor(hostControl));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnCacheClosing(object sender, System.EventArgs e)
        {
            SetColorDialogColor(hostControl, GetControlBackColor(footerText));
            ShowCommonDialog(hostControl, this);
            SetControlBackColor(footerText, GetColorDialogColor(hostControl));
        }
    }
}

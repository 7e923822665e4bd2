using System.Collections.Generic;
using System.Windows.Forms;

namespace App.Options
{
    public partial class CacheViewerForm : Form, App.Dialogs.IDialog
    {
        private Dictionary<Indexing.ResourceIndex, App.Persistence.IPersistable> entries;
        private object cacheOwner;
        private object disposableHandle;
        private object slot003;
        private object slot004;
        private object slot005;
        private object slot006;
        private object slot007;
        private object slot008;
        private object pageTitle;
        private object slot010;
        private object pageHeader;
        private object slot012;
        private object footerText;
        private object slot014;
        private object linkUrl;
        private object slot016;
        private object imagePath;
        private object slot018;
        private object sectionTitle;
        private object slot020;
        private object slot021;
        private object slot022;
        private object slot023;
        private object slot024;
        private object slot025;
        private object slot026;
        private object menuLabel;
        private object slot028;
        private object slot029;
        private object slot030;
        private object slot031;
        private object slot032;
        private object slot033;
        private object slot034;
        private object hintText;
        private object slot036;
        private object buttonCaption;
        private object slot038;
        private object slot039;
        private object slot040;
        private object emptyMessage;
        private object slot042;
        private object groupName;
        private object accessLabel;
        private object slot045;
        private object slot046;
        private object searchQuery;
        private object slot048;
        private object reportTitle;
        private object slot050;
        private object dateFormat;
        private object slot052;
        private object slot053;
        private object slot054;
        private object columnName;
        private object slot056;
        private object filterText;
        private object slot058;
        private object slot059;
        private object iconName;
        private object slot061;
        private object backupFolder;
        private object errorText;
        private object slot064;
        private object slot065;
        private object fileName;
        private object slot067;
        private object slot068;
        private object slot069;
        private object slot070;
        private object slot071;
        private object slot072;
        private object hostControl;
        private object slot074;
        private object slot075;
        private object linkLabel;
        private object slot077;
        private object previewPath;
        private object slot079;
        private object cacheFolder;
        private object slot081;
        private object logPath;
        private object slot083;
        private object outputPath;
        private object slot085;
        private object slot086;
        private object slot087;
        private object headingText;
        private object slot089;
        private object colorName;
        private object slot091;
        private object slot092;
        private object slot093;
        private object slot094;
        private object dialogTitle;
        private object profileName;
        private object localeCode;
        private object slot098;
        private object pathPattern;
        private object slot100;
        private object slot101;
        private object exportFormat;
        private object slot103;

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
                    SetListSelectedIndex(slot069, 0);
                }

                if (GetDefaultLayout(setting) == Layouts.ILayoutKind.TabbedOne)
                {
                    SetListSelectedIndex(slot071, 0);
                }
                else if (GetDefaultLayout(setting) == Layouts.ILayoutKind.AllSizable)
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
                SetControlBackColor(slot020, GetDifferenceViewBackColor(diffColors));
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
                SetControlBackColor(slot092, GetChartDerivedColorF(chartColors));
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

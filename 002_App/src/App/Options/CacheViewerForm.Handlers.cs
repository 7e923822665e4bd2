using System;
using System.Windows.Forms;

namespace App.Options
{
    /// <summary>
    /// The handlers that InitializeComponent wires, and the save that OK runs: the controls are
    /// written back into the option stores that Show loaded them from, the form hides, and
    /// DialogAccepted hands the stores on (the presenter makes them current and saves them).
    /// </summary>
    public partial class CacheViewerForm
    {
        /// <summary>
        /// Raised only from OK, after the stores hold the control values; Cancel and title-bar
        /// closing never raise it.
        /// </summary>
        public event global::Ui.Dialogs.ActionHandler DialogAccepted;

        private void HandleOkClick(object sender, EventArgs e)
        {
            // Must precede the event, so subscribers receive stores that already hold the edits.
            SaveEntries();
            // Hidden before the event, so the form is off screen while the subscribers run.
            HideControl(this);
            // The null-conditional call skips the event when nobody is subscribed; the stores have
            // still been written.
            DialogAccepted?.Invoke(entries);
        }

        // Cancel and closing from the title bar leave the stores as they were; the form is only
        // hidden, so it can be shown again.
        private void HandleCancelClick(object sender, EventArgs e) => HideControl(this);

        private void HandleFormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close is turned into a hide; other reasons, such as application exit or
            // Windows shutdown, let the form close so it does not block them.
            if (e.CloseReason != CloseReason.UserClosing) return;
            e.Cancel = true;
            HideControl(this);
        }

        // Show loads the entries after the form is shown, so the Load event has nothing to do.
        private void HandleFormLoad(object sender, EventArgs e) { }

        // Reloads the controls from the stores, dropping the edits not yet accepted.
        private void HandleLoad(object sender, EventArgs e) => LoadEntries();

        private void SaveEntries()
        {
            // All four casts run before any write, so an entry of the wrong type throws
            // InvalidCastException with no store changed.
            Localization2.ViewerSettings setting = (Localization2.ViewerSettings)entries[Indexing.ResourceIndex.General];
            DiffViewer.DiffColorSettings diffColors = (DiffViewer.DiffColorSettings)entries[Indexing.ResourceIndex.DiffColors];
            App.Grid5.GridColorScheme chartColors = (App.Grid5.GridColorScheme)entries[Indexing.ResourceIndex.Chart];
            App.Graphing.Styling.ViewerSettings navigation = (App.Graphing.Styling.ViewerSettings)entries[Indexing.ResourceIndex.Navigation];

            // Only index 0 sets a language; any other index, including -1 with nothing selected,
            // leaves the store's language as it was.
            if (GetListSelectedIndex(modeComboBox) == 0) SetViewerLanguage(setting, new Localization.MessageCatalog());
            // Indices 0 and 1 pick the layout; any other value, including -1, leaves the default
            // layout unchanged.
            if (GetListSelectedIndex(slot071) == 0) SetDefaultLayout(setting, global::Ui.Layouts.ILayoutKind.TabbedOne);
            else if (GetListSelectedIndex(slot071) == 1) SetDefaultLayout(setting, global::Ui.Layouts.ILayoutKind.AllSizable);
            SetMainScrollSpeed(setting, GetTrackBarValue(linkLabel));
            SetShowEditMessage(setting, GetCheckBoxChecked(previewPath));
            ApplyViewerFlag(setting, GetCheckBoxChecked(dialogTitle));
            SetShowOriginalMessage(setting, GetCheckBoxChecked(profileName));
            SetAutoSwitchTo2DDumpView(setting, GetCheckBoxChecked(exportFormat));
            SetAutoSwitchToSizable(setting, GetCheckBoxChecked(slot103));

            // Each swatch's BackColor holds the colour chosen for it, since PickSwatchColor writes
            // it there, so even foreground and text colours are read from BackColor.
            SetDifferenceViewBackColor(diffColors, GetControlBackColor(imagePath));
            SetDifferenceBackColor(diffColors, GetControlBackColor(footerText));
            SetDifferenceHigherColor(diffColors, GetControlBackColor(pageHeader));
            SetDifferenceLowerColor(diffColors, GetControlBackColor(pageTitle));
            SetDifferenceForeColor(diffColors, GetControlBackColor(linkUrl));
            SetDifferenceSelectionColor(diffColors, GetControlBackColor(slot020));
            SetShowDifferenceTooltips(diffColors, GetCheckBoxChecked(sectionTitle));

            SetChartAxisTextColor(chartColors, GetControlBackColor(slot033));
            SetChartBackColor(chartColors, GetControlBackColor(buttonCaption));
            SetChartHighModifiedColor(chartColors, GetControlBackColor(slot031));
            SetChartLowModifiedColor(chartColors, GetControlBackColor(slot029));
            SetChartGridColor(chartColors, GetControlBackColor(hintText));
            SetChartOriginalColor(chartColors, GetControlBackColor(menuLabel));
            SetChartSelectionPointsColor(chartColors, GetControlBackColor(slot039));
            chartColors.SelectionRectColor = emptyMessage.BackColor;
            chartColors.ShowCursorData = accessLabel.Checked;
            chartColors.ShowTooltipWhileEdit = groupName.Checked;
            chartColors.SetShowGrid(slot075.Checked);
            chartColors.SetDeletedColor(headingText.BackColor);
            chartColors.SetChangedColor(slot086.BackColor);
            chartColors.DetectedMapBackground1 = pathPattern.BackColor;
            chartColors.DetectedMapBackground2 = localeCode.BackColor;
            chartColors.SetPanelColor(cacheFolder.BackColor);
            chartColors.SetAddedColor(outputPath.BackColor);
            chartColors.SetHoverColor(logPath.BackColor);
            chartColors.SetTextColor(clearLabel.BackColor);
            chartColors.FocusedPointColor = colorName.BackColor;

            navigation.AxisBorderColor = columnName.BackColor;
            navigation.AxisInnerColor = slot053.BackColor;
            navigation.AxisTextColor = dateFormat.BackColor;
            navigation.BackColor = filterText.BackColor;
            navigation.CursorColor = searchQuery.BackColor;
            navigation.LinesColor = reportTitle.BackColor;
            navigation.SelectionColor = iconName.BackColor;
            navigation.ShowInfoInViewMode = errorText.Checked;
            navigation.ShowInfoWhileEdit = backupFolder.Checked;
            // The sliders run from 1 to 50, so a sensitivity the store held past 50 is saved as 50.
            navigation.RotationSensivity = fileName.Value;
            navigation.EditingSensivity = slot065.Value;
        }

        // The colour swatches: each click opens the shared colour dialog on the swatch's colour,
        // like OnCacheRefresh, OnCacheSelection and OnCacheClosing.
        private void PickSwatchColor(object swatch)
        {
            // One dialog serves all swatches, so it is seeded each time; otherwise the previous
            // swatch's colour would carry over. The dialog's result is not checked, so whatever
            // colour it holds afterwards is written back.
            SetColorDialogColor(hostControl, GetControlBackColor(swatch));
            // Passing this as owner keeps the dialog modal to this form.
            ShowCommonDialog(hostControl, this);
            SetControlBackColor(swatch, GetColorDialogColor(hostControl));
        }

        /// <summary>
        /// The argument decides which colour is edited and handler names need not match it; for
        /// example, HandlePrintClick edits localeCode, which is saved as DetectedMapBackground2.
        /// </summary>
        private void HandleSlot020Click(object sender, EventArgs e) => PickSwatchColor(slot020);
        private void HandlePageTitleClick(object sender, EventArgs e) => PickSwatchColor(pageTitle);
        private void HandlePageHeaderClick(object sender, EventArgs e) => PickSwatchColor(pageHeader);
        private void HandlePrintClick(object sender, EventArgs e) => PickSwatchColor(localeCode);
        private void HandleSearchClick(object sender, EventArgs e) => PickSwatchColor(pathPattern);
        private void HandleCloseClick(object sender, EventArgs e) => PickSwatchColor(colorName);
        private void HandleClearClick(object sender, EventArgs e) => PickSwatchColor(clearLabel);
        private void HandleCacheFolderClick(object sender, EventArgs e) => PickSwatchColor(cacheFolder);
        private void HandleExportClick(object sender, EventArgs e) => PickSwatchColor(logPath);
        private void HandleResetClick(object sender, EventArgs e) => PickSwatchColor(outputPath);
        private void HandleSaveClick(object sender, EventArgs e) => PickSwatchColor(slot086);
        private void HandleRefreshClick(object sender, EventArgs e) => PickSwatchColor(headingText);
        private void HandleSlot039Click(object sender, EventArgs e) => PickSwatchColor(slot039);
        private void HandleEmptyMessageClick(object sender, EventArgs e) => PickSwatchColor(emptyMessage);
        private void HandleMenuLabelClick(object sender, EventArgs e) => PickSwatchColor(menuLabel);
        private void HandleSlot029Click(object sender, EventArgs e) => PickSwatchColor(slot029);
        private void HandleSlot031Click(object sender, EventArgs e) => PickSwatchColor(slot031);
        private void HandleSlot033Click(object sender, EventArgs e) => PickSwatchColor(slot033);
        private void HandleHintTextClick(object sender, EventArgs e) => PickSwatchColor(hintText);
        private void HandleButtonCaptionClick(object sender, EventArgs e) => PickSwatchColor(buttonCaption);
        private void HandleIconNameClick(object sender, EventArgs e) => PickSwatchColor(iconName);
        private void HandleSearchQueryClick(object sender, EventArgs e) => PickSwatchColor(searchQuery);
        private void HandleReportTitleClick(object sender, EventArgs e) => PickSwatchColor(reportTitle);
        private void HandleDateFormatClick(object sender, EventArgs e) => PickSwatchColor(dateFormat);
        private void HandleSlot053Click(object sender, EventArgs e) => PickSwatchColor(slot053);
        private void HandleColumnNameClick(object sender, EventArgs e) => PickSwatchColor(columnName);
        private void HandleFilterTextClick(object sender, EventArgs e) => PickSwatchColor(filterText);
    }
}

/*
 * Builds the dialog's four tabs, their texts from StringTable, and their event handlers.
 */
using System;
using System.Windows.Forms;
using Localization3;

namespace App.Options {
    public partial class CacheViewerForm : Form, App.Dialogs.IDialog {
        /// <summary>
        /// Layout stays suspended until every control is configured, then resumes at the end.
        /// </summary>
        private void InitializeComponent() {
            this.slot003 = new System.Windows.Forms.TabControl();
            this.slot004 = new System.Windows.Forms.TabPage();
            this.slot101 = new System.Windows.Forms.GroupBox();
            this.exportFormat = new System.Windows.Forms.CheckBox();
            this.slot103 = new System.Windows.Forms.CheckBox();
            this.slot094 = new System.Windows.Forms.GroupBox();
            this.dialogTitle = new System.Windows.Forms.CheckBox();
            this.slot068 = new System.Windows.Forms.GroupBox();
            this.profileName = new System.Windows.Forms.CheckBox();
            this.previewPath = new System.Windows.Forms.CheckBox();
            this.linkLabel = new System.Windows.Forms.TrackBar();
            this.slot077 = new System.Windows.Forms.Label();
            this.slot071 = new System.Windows.Forms.ComboBox();
            this.slot072 = new System.Windows.Forms.Label();
            this.modeComboBox = new System.Windows.Forms.ComboBox();
            this.slot070 = new System.Windows.Forms.Label();
            this.slot067 = new System.Windows.Forms.Label();
            this.slot005 = new System.Windows.Forms.TabPage();
            this.slot024 = new System.Windows.Forms.Label();
            this.sectionTitle = new System.Windows.Forms.CheckBox();
            this.slot006 = new System.Windows.Forms.GroupBox();
            this.slot020 = new System.Windows.Forms.Label();
            this.slot021 = new System.Windows.Forms.Label();
            this.pageTitle = new System.Windows.Forms.Label();
            this.slot010 = new System.Windows.Forms.Label();
            this.pageHeader = new System.Windows.Forms.Label();
            this.slot012 = new System.Windows.Forms.Label();
            this.footerText = new System.Windows.Forms.Label();
            this.slot014 = new System.Windows.Forms.Label();
            this.linkUrl = new System.Windows.Forms.Label();
            this.slot016 = new System.Windows.Forms.Label();
            this.imagePath = new System.Windows.Forms.Label();
            this.slot018 = new System.Windows.Forms.Label();
            this.slot007 = new System.Windows.Forms.TabPage();
            this.slot079 = new System.Windows.Forms.GroupBox();
            this.localeCode = new System.Windows.Forms.Label();
            this.slot098 = new System.Windows.Forms.Label();
            this.pathPattern = new System.Windows.Forms.Label();
            this.slot100 = new System.Windows.Forms.Label();
            this.colorName = new System.Windows.Forms.Label();
            this.noteLabel = new System.Windows.Forms.Label();
            this.clearLabel = new System.Windows.Forms.Label();
            this.slot093 = new System.Windows.Forms.Label();
            this.cacheFolder = new System.Windows.Forms.Label();
            this.slot081 = new System.Windows.Forms.Label();
            this.logPath = new System.Windows.Forms.Label();
            this.slot083 = new System.Windows.Forms.Label();
            this.outputPath = new System.Windows.Forms.Label();
            this.slot085 = new System.Windows.Forms.Label();
            this.slot086 = new System.Windows.Forms.Label();
            this.slot087 = new System.Windows.Forms.Label();
            this.headingText = new System.Windows.Forms.Label();
            this.slot089 = new System.Windows.Forms.Label();
            this.slot075 = new System.Windows.Forms.CheckBox();
            this.groupName = new System.Windows.Forms.CheckBox();
            this.accessLabel = new System.Windows.Forms.CheckBox();
            this.slot026 = new System.Windows.Forms.GroupBox();
            this.slot039 = new System.Windows.Forms.Label();
            this.detailLabel = new System.Windows.Forms.Label();
            this.emptyMessage = new System.Windows.Forms.Label();
            this.slot042 = new System.Windows.Forms.Label();
            this.menuLabel = new System.Windows.Forms.Label();
            this.captionLabel = new System.Windows.Forms.Label();
            this.slot029 = new System.Windows.Forms.Label();
            this.slot030 = new System.Windows.Forms.Label();
            this.slot031 = new System.Windows.Forms.Label();
            this.slot032 = new System.Windows.Forms.Label();
            this.slot033 = new System.Windows.Forms.Label();
            this.slot034 = new System.Windows.Forms.Label();
            this.hintText = new System.Windows.Forms.Label();
            this.slot036 = new System.Windows.Forms.Label();
            this.buttonCaption = new System.Windows.Forms.Label();
            this.slot038 = new System.Windows.Forms.Label();
            this.slot025 = new System.Windows.Forms.Label();
            this.slot008 = new System.Windows.Forms.TabPage();
            this.backupFolder = new System.Windows.Forms.CheckBox();
            this.errorText = new System.Windows.Forms.CheckBox();
            this.slot064 = new System.Windows.Forms.Label();
            this.slot065 = new System.Windows.Forms.TrackBar();
            this.fileName = new System.Windows.Forms.TrackBar();
            this.slot059 = new System.Windows.Forms.Label();
            this.slot045 = new System.Windows.Forms.Label();
            this.slot046 = new System.Windows.Forms.GroupBox();
            this.iconName = new System.Windows.Forms.Label();
            this.slot061 = new System.Windows.Forms.Label();
            this.searchQuery = new System.Windows.Forms.Label();
            this.slot048 = new System.Windows.Forms.Label();
            this.reportTitle = new System.Windows.Forms.Label();
            this.slot050 = new System.Windows.Forms.Label();
            this.dateFormat = new System.Windows.Forms.Label();
            this.slot052 = new System.Windows.Forms.Label();
            this.slot053 = new System.Windows.Forms.Label();
            this.slot054 = new System.Windows.Forms.Label();
            this.columnName = new System.Windows.Forms.Label();
            this.slot056 = new System.Windows.Forms.Label();
            this.filterText = new System.Windows.Forms.Label();
            this.slot058 = new System.Windows.Forms.Label();
            this.slot022 = new System.Windows.Forms.Button();
            this.slot023 = new System.Windows.Forms.Button();
            this.hostControl = new System.Windows.Forms.ColorDialog();
            this.slot074 = new System.Windows.Forms.Button();
            this.slot003.SuspendLayout();
            this.slot004.SuspendLayout();
            this.slot101.SuspendLayout();
            this.slot094.SuspendLayout();
            this.slot068.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.linkLabel)).BeginInit();
            this.slot005.SuspendLayout();
            this.slot006.SuspendLayout();
            this.slot007.SuspendLayout();
            this.slot079.SuspendLayout();
            this.slot026.SuspendLayout();
            this.slot008.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.slot065)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fileName)).BeginInit();
            this.slot046.SuspendLayout();
            this.SuspendLayout();
            // 
            // slot003
            // 
            this.slot003.Controls.Add(this.slot004);
            this.slot003.Controls.Add(this.slot005);
            this.slot003.Controls.Add(this.slot007);
            this.slot003.Controls.Add(this.slot008);
            this.slot003.Location = new System.Drawing.Point(1, 1);
            this.slot003.Name = StringTable.GetFormatName(189898);
            this.slot003.SelectedIndex = 0;
            this.slot003.Size = new System.Drawing.Size(512, 305);
            this.slot003.TabIndex = 0;
            // 
            // slot004
            // 
            this.slot004.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.slot004.Controls.Add(this.slot101);
            this.slot004.Controls.Add(this.slot094);
            this.slot004.Controls.Add(this.slot068);
            this.slot004.Controls.Add(this.slot067);
            this.slot004.Location = new System.Drawing.Point(4, 22);
            this.slot004.Name = StringTable.GetFormatName(189910);
            this.slot004.Padding = new System.Windows.Forms.Padding(3);
            this.slot004.Size = new System.Drawing.Size(504, 279);
            this.slot004.TabIndex = 0;
            this.slot004.Text = StringTable.GetFormatName(189934);
            // 
            // slot101
            // 
            this.slot101.Controls.Add(this.exportFormat);
            this.slot101.Controls.Add(this.slot103);
            this.slot101.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.slot101.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.slot101.Location = new System.Drawing.Point(290, 130);
            this.slot101.Name = StringTable.GetFormatName(189952);
            this.slot101.Size = new System.Drawing.Size(211, 113);
            this.slot101.TabIndex = 6;
            this.slot101.TabStop = false;
            this.slot101.Text = StringTable.GetFormatName(189974);
            // 
            // exportFormat
            // 
            this.exportFormat.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.exportFormat.Location = new System.Drawing.Point(16, 56);
            this.exportFormat.Name = StringTable.GetFormatName(190008);
            this.exportFormat.Size = new System.Drawing.Size(189, 30);
            this.exportFormat.TabIndex = 8;
            this.exportFormat.Text = StringTable.GetFormatName(190038);
            this.exportFormat.UseVisualStyleBackColor = true;
            // 
            // slot103
            // 
            this.slot103.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.slot103.Location = new System.Drawing.Point(16, 20);
            this.slot103.Name = StringTable.GetFormatName(190122);
            this.slot103.Size = new System.Drawing.Size(189, 30);
            this.slot103.TabIndex = 7;
            this.slot103.Text = StringTable.GetFormatName(190158);
            this.slot103.UseVisualStyleBackColor = true;
            // 
            // slot094
            // 
            this.slot094.Controls.Add(this.dialogTitle);
            this.slot094.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.slot094.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.slot094.Location = new System.Drawing.Point(290, 6);
            this.slot094.Name = StringTable.GetFormatName(190252);
            this.slot094.Size = new System.Drawing.Size(211, 118);
            this.slot094.TabIndex = 5;
            this.slot094.TabStop = false;
            this.slot094.Text = StringTable.GetFormatName(190286);
            // 
            // dialogTitle
            // 
            this.dialogTitle.AutoSize = true;
            this.dialogTitle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.dialogTitle.Location = new System.Drawing.Point(16, 27);
            this.dialogTitle.Name = StringTable.GetFormatName(190320);
            this.dialogTitle.Size = new System.Drawing.Size(167, 17);
            this.dialogTitle.TabIndex = 7;
            this.dialogTitle.Text = StringTable.GetFormatName(190366);
            this.dialogTitle.UseVisualStyleBackColor = true;
            // 
            // slot068
            // 
            this.slot068.Controls.Add(this.profileName);
            this.slot068.Controls.Add(this.previewPath);
            this.slot068.Controls.Add(this.linkLabel);
            this.slot068.Controls.Add(this.slot077);
            this.slot068.Controls.Add(this.slot071);
            this.slot068.Controls.Add(this.slot072);
            this.slot068.Controls.Add(this.modeComboBox);
            this.slot068.Controls.Add(this.slot070);
            this.slot068.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.slot068.Location = new System.Drawing.Point(8, 53);
            this.slot068.Name = StringTable.GetFormatName(190424);
            this.slot068.Size = new System.Drawing.Size(276, 190);
            this.slot068.TabIndex = 4;
            this.slot068.TabStop = false;
            this.slot068.Text = StringTable.GetFormatName(190448);
            // 
            // profileName
            // 
            this.profileName.AutoSize = true;
            this.profileName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.profileName.Location = new System.Drawing.Point(9, 148);
            this.profileName.Name = StringTable.GetFormatName(190484);
            this.profileName.Size = new System.Drawing.Size(202, 17);
            this.profileName.TabIndex = 7;
            this.profileName.Text = StringTable.GetFormatName(190524);
            this.profileName.UseVisualStyleBackColor = true;
            // 
            // previewPath
            // 
            this.previewPath.AutoSize = true;
            this.previewPath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.previewPath.Location = new System.Drawing.Point(9, 125);
            this.previewPath.Name = StringTable.GetFormatName(190598);
            this.previewPath.Size = new System.Drawing.Size(245, 17);
            this.previewPath.TabIndex = 6;
            this.previewPath.Text = StringTable.GetFormatName(190644);
            this.previewPath.UseVisualStyleBackColor = true;
            // 
            // linkLabel
            // 
            this.linkLabel.AutoSize = false;
            this.linkLabel.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.linkLabel.Location = new System.Drawing.Point(115, 77);
            this.linkLabel.Maximum = 50;
            this.linkLabel.Minimum = 1;
            this.linkLabel.Name = StringTable.GetFormatName(190734);
            this.linkLabel.Size = new System.Drawing.Size(149, 32);
            this.linkLabel.TabIndex = 5;
            this.linkLabel.TickFrequency = 2;
            this.linkLabel.Value = 10;
            // 
            // slot077
            // 
            this.slot077.AutoSize = true;
            this.slot077.Location = new System.Drawing.Point(6, 86);
            this.slot077.Name = StringTable.GetFormatName(190768);
            this.slot077.Size = new System.Drawing.Size(81, 13);
            this.slot077.TabIndex = 4;
            this.slot077.Text = StringTable.GetFormatName(190784);
            // 
            // slot071
            // 
            this.slot071.BackColor = System.Drawing.Color.Gray;
            this.slot071.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.slot071.FormattingEnabled = true;
            this.slot071.Items.AddRange(new object[] {
            StringTable.GetFormatName(190822),
            StringTable.GetFormatName(190852)});
            this.slot071.Location = new System.Drawing.Point(115, 50);
            this.slot071.Name = StringTable.GetFormatName(190884);
            this.slot071.Size = new System.Drawing.Size(149, 21);
            this.slot071.TabIndex = 3;
            // 
            // slot072
            // 
            this.slot072.AutoSize = true;
            this.slot072.Location = new System.Drawing.Point(6, 53);
            this.slot072.Name = StringTable.GetFormatName(190920);
            this.slot072.Size = new System.Drawing.Size(79, 13);
            this.slot072.TabIndex = 2;
            this.slot072.Text = StringTable.GetFormatName(190936);
            // 
            // modeComboBox
            // 
            this.modeComboBox.BackColor = System.Drawing.Color.Gray;
            this.modeComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.modeComboBox.ForeColor = System.Drawing.Color.Black;
            this.modeComboBox.FormattingEnabled = true;
            this.modeComboBox.Items.AddRange(new object[] {
            StringTable.GetFormatName(190970)});
            this.modeComboBox.Location = new System.Drawing.Point(115, 23);
            this.modeComboBox.Name = StringTable.GetFormatName(190988);
            this.modeComboBox.Size = new System.Drawing.Size(149, 21);
            this.modeComboBox.TabIndex = 1;
            this.modeComboBox.SelectedIndexChanged += new System.EventHandler(this.HandleNoOp);
            // 
            // slot070
            // 
            this.slot070.AutoSize = true;
            this.slot070.Location = new System.Drawing.Point(6, 26);
            this.slot070.Name = StringTable.GetFormatName(191028);
            this.slot070.Size = new System.Drawing.Size(103, 13);
            this.slot070.TabIndex = 0;
            this.slot070.Text = StringTable.GetFormatName(191068);
            // 
            // slot067
            // 
            this.slot067.BackColor = System.Drawing.Color.Gray;
            this.slot067.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.slot067.ForeColor = System.Drawing.Color.White;
            this.slot067.Location = new System.Drawing.Point(8, 3);
            this.slot067.Name = StringTable.GetFormatName(191110);
            this.slot067.Size = new System.Drawing.Size(276, 47);
            this.slot067.TabIndex = 3;
            this.slot067.Text = StringTable.GetFormatName(191126);
            this.slot067.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // slot005
            // 
            this.slot005.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.slot005.Controls.Add(this.slot024);
            this.slot005.Controls.Add(this.sectionTitle);
            this.slot005.Controls.Add(this.slot006);
            this.slot005.Location = new System.Drawing.Point(4, 22);
            this.slot005.Name = StringTable.GetFormatName(191392);
            this.slot005.Padding = new System.Windows.Forms.Padding(3);
            this.slot005.Size = new System.Drawing.Size(504, 279);
            this.slot005.TabIndex = 1;
            this.slot005.Text = StringTable.GetFormatName(191410);
            // 
            // slot024
            // 
            this.slot024.BackColor = System.Drawing.Color.Gray;
            this.slot024.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.slot024.ForeColor = System.Drawing.Color.White;
            this.slot024.Location = new System.Drawing.Point(6, 3);
            this.slot024.Name = StringTable.GetFormatName(191436);
            this.slot024.Size = new System.Drawing.Size(278, 47);
            this.slot024.TabIndex = 2;
            this.slot024.Text = StringTable.GetFormatName(191462);
            this.slot024.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // sectionTitle
            // 
            this.sectionTitle.AutoSize = true;
            this.sectionTitle.Checked = true;
            this.sectionTitle.CheckState = System.Windows.Forms.CheckState.Checked;
            this.sectionTitle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sectionTitle.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.sectionTitle.Location = new System.Drawing.Point(283, 76);
            this.sectionTitle.Name = StringTable.GetFormatName(191590);
            this.sectionTitle.Size = new System.Drawing.Size(196, 17);
            this.sectionTitle.TabIndex = 1;
            this.sectionTitle.Text = StringTable.GetFormatName(191632);
            this.sectionTitle.UseVisualStyleBackColor = true;
            // 
            // slot006
            // 
            this.slot006.Controls.Add(this.slot020);
            this.slot006.Controls.Add(this.slot021);
            this.slot006.Controls.Add(this.pageTitle);
            this.slot006.Controls.Add(this.slot010);
            this.slot006.Controls.Add(this.pageHeader);
            this.slot006.Controls.Add(this.slot012);
            this.slot006.Controls.Add(this.footerText);
            this.slot006.Controls.Add(this.slot014);
            this.slot006.Controls.Add(this.linkUrl);
            this.slot006.Controls.Add(this.slot016);
            this.slot006.Controls.Add(this.imagePath);
            this.slot006.Controls.Add(this.slot018);
            this.slot006.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.slot006.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.slot006.Location = new System.Drawing.Point(7, 53);
            this.slot006.Name = StringTable.GetFormatName(191708);
            this.slot006.Size = new System.Drawing.Size(270, 194);
            this.slot006.TabIndex = 0;
            this.slot006.TabStop = false;
            this.slot006.Text = StringTable.GetFormatName(191738);
            // 
            // slot020
            // 
            this.slot020.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.slot020.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.slot020.Font = new System.Drawing.Font(StringTable.GetFormatName(191754), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.slot020.Location = new System.Drawing.Point(222, 160);
            this.slot020.Name = StringTable.GetFormatName(191770);
            this.slot020.Size = new System.Drawing.Size(42, 22);
            this.slot020.TabIndex = 11;
            this.slot020.Text = StringTable.GetFormatName(191806);
            this.slot020.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.slot020.Click += new System.EventHandler(this.HandleSlot020Click);
            // 
            // slot021
            // 
            this.slot021.AutoSize = true;
            this.slot021.Location = new System.Drawing.Point(6, 165);
            this.slot021.Name = StringTable.GetFormatName(191816);
            this.slot021.Size = new System.Drawing.Size(76, 13);
            this.slot021.TabIndex = 10;
            this.slot021.Text = StringTable.GetFormatName(191852);
            // 
            // pageTitle
            // 
            this.pageTitle.BackColor = System.Drawing.Color.Blue;
            this.pageTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pageTitle.Font = new System.Drawing.Font(StringTable.GetFormatName(191886), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.pageTitle.Location = new System.Drawing.Point(222, 133);
            this.pageTitle.Name = StringTable.GetFormatName(191902);
            this.pageTitle.Size = new System.Drawing.Size(42, 22);
            this.pageTitle.TabIndex = 9;
            this.pageTitle.Text = StringTable.GetFormatName(191938);
            this.pageTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.pageTitle.Click += new System.EventHandler(this.HandlePageTitleClick);
            // 
            // slot010
            // 
            this.slot010.AutoSize = true;
            this.slot010.Location = new System.Drawing.Point(6, 138);
            this.slot010.Name = StringTable.GetFormatName(191948);
            this.slot010.Size = new System.Drawing.Size(135, 13);
            this.slot010.TabIndex = 8;
            this.slot010.Text = StringTable.GetFormatName(191984);
            // 
            // pageHeader
            // 
            this.pageHeader.BackColor = System.Drawing.Color.Red;
            this.pageHeader.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pageHeader.Font = new System.Drawing.Font(StringTable.GetFormatName(192042), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.pageHeader.Location = new System.Drawing.Point(222, 106);
            this.pageHeader.Name = StringTable.GetFormatName(192058);
            this.pageHeader.Size = new System.Drawing.Size(42, 22);
            this.pageHeader.TabIndex = 7;
            this.pageHeader.Text = StringTable.GetFormatName(192096);
            this.pageHeader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.pageHeader.Click += new System.EventHandler(this.HandlePageHeaderClick);
            // 
            // slot012
            // 
            this.slot012.AutoSize = true;
            this.slot012.Location = new System.Drawing.Point(6, 111);
            this.slot012.Name = StringTable.GetFormatName(192106);
            this.slot012.Size = new System.Drawing.Size(139, 13);
            this.slot012.TabIndex = 6;
            this.slot012.Text = StringTable.GetFormatName(192144);
            // 
            // footerText
            // 
            this.footerText.BackColor = System.Drawing.Color.FromArgb(255, 255, 128);
            this.footerText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.footerText.Font = new System.Drawing.Font(StringTable.GetFormatName(192204), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.footerText.ForeColor = System.Drawing.Color.Black;
            this.footerText.Location = new System.Drawing.Point(222, 79);
            this.footerText.Name = StringTable.GetFormatName(192220);
            this.footerText.Size = new System.Drawing.Size(42, 22);
            this.footerText.TabIndex = 5;
            this.footerText.Text = StringTable.GetFormatName(192246);
            this.footerText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.footerText.Click += new System.EventHandler(this.OnCacheClosing);
            // 
            // slot014
            // 
            this.slot014.AutoSize = true;
            this.slot014.Location = new System.Drawing.Point(6, 84);
            this.slot014.Name = StringTable.GetFormatName(192256);
            this.slot014.Size = new System.Drawing.Size(134, 13);
            this.slot014.TabIndex = 4;
            this.slot014.Text = StringTable.GetFormatName(192290);
            // 
            // linkUrl
            // 
            this.linkUrl.BackColor = System.Drawing.Color.Black;
            this.linkUrl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.linkUrl.Font = new System.Drawing.Font(StringTable.GetFormatName(192346), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.linkUrl.Location = new System.Drawing.Point(222, 52);
            this.linkUrl.Name = StringTable.GetFormatName(192362);
            this.linkUrl.Size = new System.Drawing.Size(42, 22);
            this.linkUrl.TabIndex = 3;
            this.linkUrl.Text = StringTable.GetFormatName(192398);
            this.linkUrl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.linkUrl.Click += new System.EventHandler(this.OnCacheSelection);
            // 
            // slot016
            // 
            this.slot016.AutoSize = true;
            this.slot016.Location = new System.Drawing.Point(6, 57);
            this.slot016.Name = StringTable.GetFormatName(192408);
            this.slot016.Size = new System.Drawing.Size(55, 13);
            this.slot016.TabIndex = 2;
            this.slot016.Text = StringTable.GetFormatName(192444);
            // 
            // imagePath
            // 
            this.imagePath.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.imagePath.Font = new System.Drawing.Font(StringTable.GetFormatName(192468), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.imagePath.Location = new System.Drawing.Point(222, 23);
            this.imagePath.Name = StringTable.GetFormatName(192484);
            this.imagePath.Size = new System.Drawing.Size(42, 22);
            this.imagePath.TabIndex = 1;
            this.imagePath.Text = StringTable.GetFormatName(192520);
            this.imagePath.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.imagePath.Click += new System.EventHandler(this.OnCacheRefresh);
            // 
            // slot018
            // 
            this.slot018.AutoSize = true;
            this.slot018.Location = new System.Drawing.Point(6, 28);
            this.slot018.Name = StringTable.GetFormatName(192530);
            this.slot018.Size = new System.Drawing.Size(89, 13);
            this.slot018.TabIndex = 0;
            this.slot018.Text = StringTable.GetFormatName(192566);
            // 
            // slot007
            // 
            this.slot007.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.slot007.Controls.Add(this.slot079);
            this.slot007.Controls.Add(this.slot075);
            this.slot007.Controls.Add(this.groupName);
            this.slot007.Controls.Add(this.accessLabel);
            this.slot007.Controls.Add(this.slot026);
            this.slot007.Controls.Add(this.slot025);
            this.slot007.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.slot007.Location = new System.Drawing.Point(4, 22);
            this.slot007.Name = StringTable.GetFormatName(192602);
            this.slot007.Padding = new System.Windows.Forms.Padding(3);
            this.slot007.Size = new System.Drawing.Size(504, 279);
            this.slot007.TabIndex = 2;
            this.slot007.Text = StringTable.GetFormatName(192616);
            // 
            // slot079
            // 
            this.slot079.Controls.Add(this.localeCode);
            this.slot079.Controls.Add(this.slot098);
            this.slot079.Controls.Add(this.pathPattern);
            this.slot079.Controls.Add(this.slot100);
            this.slot079.Controls.Add(this.colorName);
            this.slot079.Controls.Add(this.noteLabel);
            this.slot079.Controls.Add(this.clearLabel);
            this.slot079.Controls.Add(this.slot093);
            this.slot079.Controls.Add(this.cacheFolder);
            this.slot079.Controls.Add(this.slot081);
            this.slot079.Controls.Add(this.logPath);
            this.slot079.Controls.Add(this.slot083);
            this.slot079.Controls.Add(this.outputPath);
            this.slot079.Controls.Add(this.slot085);
            this.slot079.Controls.Add(this.slot086);
            this.slot079.Controls.Add(this.slot087);
            this.slot079.Controls.Add(this.headingText);
            this.slot079.Controls.Add(this.slot089);
            this.slot079.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.slot079.Location = new System.Drawing.Point(284, 6);
            this.slot079.Name = StringTable.GetFormatName(192638);
            this.slot079.Size = new System.Drawing.Size(214, 237);
            this.slot079.TabIndex = 8;
            this.slot079.TabStop = false;
            this.slot079.Text = StringTable.GetFormatName(192670);
            // 
            // localeCode
            // 
            this.localeCode.BackColor = System.Drawing.Color.Black;
            this.localeCode.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.localeCode.Font = new System.Drawing.Font(StringTable.GetFormatName(192686), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.localeCode.Location = new System.Drawing.Point(166, 80);
            this.localeCode.Name = StringTable.GetFormatName(192702);
            this.localeCode.Size = new System.Drawing.Size(42, 22);
            this.localeCode.TabIndex = 17;
            this.localeCode.Text = StringTable.GetFormatName(192748);
            this.localeCode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.localeCode.Click += new System.EventHandler(this.HandlePrintClick);
            // 
            // slot098
            // 
            this.slot098.AutoSize = true;
            this.slot098.Location = new System.Drawing.Point(6, 85);
            this.slot098.Name = StringTable.GetFormatName(192758);
            this.slot098.Size = new System.Drawing.Size(142, 13);
            this.slot098.TabIndex = 16;
            this.slot098.Text = StringTable.GetFormatName(192774);
            // 
            // pathPattern
            // 
            this.pathPattern.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pathPattern.Font = new System.Drawing.Font(StringTable.GetFormatName(192828), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.pathPattern.Location = new System.Drawing.Point(166, 58);
            this.pathPattern.Name = StringTable.GetFormatName(192844);
            this.pathPattern.Size = new System.Drawing.Size(42, 22);
            this.pathPattern.TabIndex = 15;
            this.pathPattern.Text = StringTable.GetFormatName(192890);
            this.pathPattern.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.pathPattern.Click += new System.EventHandler(this.HandleSearchClick);
            // 
            // slot100
            // 
            this.slot100.AutoSize = true;
            this.slot100.Location = new System.Drawing.Point(6, 63);
            this.slot100.Name = StringTable.GetFormatName(192900);
            this.slot100.Size = new System.Drawing.Size(142, 13);
            this.slot100.TabIndex = 14;
            this.slot100.Text = StringTable.GetFormatName(192918);
            // 
            // colorName
            // 
            this.colorName.BackColor = System.Drawing.Color.Blue;
            this.colorName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.colorName.Font = new System.Drawing.Font(StringTable.GetFormatName(192972), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.colorName.Location = new System.Drawing.Point(166, 192);
            this.colorName.Name = StringTable.GetFormatName(192988);
            this.colorName.Size = new System.Drawing.Size(42, 22);
            this.colorName.TabIndex = 13;
            this.colorName.Text = StringTable.GetFormatName(193026);
            this.colorName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.colorName.Click += new System.EventHandler(this.HandleCloseClick);
            // 
            // noteLabel
            // 
            this.noteLabel.AutoSize = true;
            this.noteLabel.Location = new System.Drawing.Point(6, 197);
            this.noteLabel.Name = StringTable.GetFormatName(193036);
            this.noteLabel.Size = new System.Drawing.Size(100, 13);
            this.noteLabel.TabIndex = 12;
            this.noteLabel.Text = StringTable.GetFormatName(193052);
            // 
            // clearLabel
            // 
            this.clearLabel.BackColor = System.Drawing.Color.Red;
            this.clearLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.clearLabel.Font = new System.Drawing.Font(StringTable.GetFormatName(193094), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.clearLabel.Location = new System.Drawing.Point(166, 170);
            this.clearLabel.Name = StringTable.GetFormatName(193110);
            this.clearLabel.Size = new System.Drawing.Size(42, 22);
            this.clearLabel.TabIndex = 11;
            this.clearLabel.Text = StringTable.GetFormatName(193148);
            this.clearLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.clearLabel.Click += new System.EventHandler(this.HandleClearClick);
            // 
            // slot093
            // 
            this.slot093.AutoSize = true;
            this.slot093.Location = new System.Drawing.Point(6, 175);
            this.slot093.Name = StringTable.GetFormatName(193158);
            this.slot093.Size = new System.Drawing.Size(71, 13);
            this.slot093.TabIndex = 10;
            this.slot093.Text = StringTable.GetFormatName(193174);
            // 
            // cacheFolder
            // 
            this.cacheFolder.BackColor = System.Drawing.Color.Blue;
            this.cacheFolder.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.cacheFolder.Font = new System.Drawing.Font(StringTable.GetFormatName(193204), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.cacheFolder.Location = new System.Drawing.Point(166, 148);
            this.cacheFolder.Name = StringTable.GetFormatName(193220);
            this.cacheFolder.Size = new System.Drawing.Size(42, 22);
            this.cacheFolder.TabIndex = 9;
            this.cacheFolder.Text = StringTable.GetFormatName(193258);
            this.cacheFolder.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cacheFolder.Click += new System.EventHandler(this.HandleCacheFolderClick);
            // 
            // slot081
            // 
            this.slot081.AutoSize = true;
            this.slot081.Location = new System.Drawing.Point(6, 153);
            this.slot081.Name = StringTable.GetFormatName(193268);
            this.slot081.Size = new System.Drawing.Size(101, 13);
            this.slot081.TabIndex = 8;
            this.slot081.Text = StringTable.GetFormatName(193286);
            // 
            // logPath
            // 
            this.logPath.BackColor = System.Drawing.Color.Red;
            this.logPath.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.logPath.Font = new System.Drawing.Font(StringTable.GetFormatName(193330), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.logPath.Location = new System.Drawing.Point(166, 126);
            this.logPath.Name = StringTable.GetFormatName(193346);
            this.logPath.Size = new System.Drawing.Size(42, 22);
            this.logPath.TabIndex = 7;
            this.logPath.Text = StringTable.GetFormatName(193370);
            this.logPath.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.logPath.Click += new System.EventHandler(this.HandleExportClick);
            // 
            // slot083
            // 
            this.slot083.AutoSize = true;
            this.slot083.Location = new System.Drawing.Point(6, 131);
            this.slot083.Name = StringTable.GetFormatName(193380);
            this.slot083.Size = new System.Drawing.Size(95, 13);
            this.slot083.TabIndex = 6;
            this.slot083.Text = StringTable.GetFormatName(193398);
            // 
            // outputPath
            // 
            this.outputPath.BackColor = System.Drawing.Color.FromArgb(255, 255, 128);
            this.outputPath.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.outputPath.Font = new System.Drawing.Font(StringTable.GetFormatName(193436), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.outputPath.ForeColor = System.Drawing.Color.Black;
            this.outputPath.Location = new System.Drawing.Point(166, 103);
            this.outputPath.Name = StringTable.GetFormatName(193452);
            this.outputPath.Size = new System.Drawing.Size(42, 22);
            this.outputPath.TabIndex = 5;
            this.outputPath.Text = StringTable.GetFormatName(193476);
            this.outputPath.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.outputPath.Click += new System.EventHandler(this.HandleResetClick);
            // 
            // slot085
            // 
            this.slot085.AutoSize = true;
            this.slot085.Location = new System.Drawing.Point(6, 108);
            this.slot085.Name = StringTable.GetFormatName(193486);
            this.slot085.Size = new System.Drawing.Size(95, 13);
            this.slot085.TabIndex = 4;
            this.slot085.Text = StringTable.GetFormatName(193504);
            // 
            // slot086
            // 
            this.slot086.BackColor = System.Drawing.Color.Black;
            this.slot086.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.slot086.Font = new System.Drawing.Font(StringTable.GetFormatName(193542), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.slot086.Location = new System.Drawing.Point(166, 36);
            this.slot086.Name = StringTable.GetFormatName(193558);
            this.slot086.Size = new System.Drawing.Size(42, 22);
            this.slot086.TabIndex = 3;
            this.slot086.Text = StringTable.GetFormatName(193588);
            this.slot086.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.slot086.Click += new System.EventHandler(this.HandleSaveClick);
            // 
            // slot087
            // 
            this.slot087.AutoSize = true;
            this.slot087.Location = new System.Drawing.Point(6, 41);
            this.slot087.Name = StringTable.GetFormatName(193598);
            this.slot087.Size = new System.Drawing.Size(95, 13);
            this.slot087.TabIndex = 2;
            this.slot087.Text = StringTable.GetFormatName(193616);
            // 
            // headingText
            // 
            this.headingText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.headingText.Font = new System.Drawing.Font(StringTable.GetFormatName(193652), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.headingText.Location = new System.Drawing.Point(166, 14);
            this.headingText.Name = StringTable.GetFormatName(193668);
            this.headingText.Size = new System.Drawing.Size(42, 22);
            this.headingText.TabIndex = 1;
            this.headingText.Text = StringTable.GetFormatName(193698);
            this.headingText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.headingText.Click += new System.EventHandler(this.HandleRefreshClick);
            // 
            // slot089
            // 
            this.slot089.AutoSize = true;
            this.slot089.Location = new System.Drawing.Point(6, 19);
            this.slot089.Name = StringTable.GetFormatName(193708);
            this.slot089.Size = new System.Drawing.Size(95, 13);
            this.slot089.TabIndex = 0;
            this.slot089.Text = StringTable.GetFormatName(193726);
            // 
            // slot075
            // 
            this.slot075.AutoSize = true;
            this.slot075.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.slot075.Location = new System.Drawing.Point(8, 249);
            this.slot075.Name = StringTable.GetFormatName(193762);
            this.slot075.Size = new System.Drawing.Size(146, 17);
            this.slot075.TabIndex = 7;
            this.slot075.Text = StringTable.GetFormatName(193808);
            this.slot075.UseVisualStyleBackColor = true;
            // 
            // groupName
            // 
            this.groupName.AutoSize = true;
            this.groupName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupName.Location = new System.Drawing.Point(178, 249);
            this.groupName.Name = StringTable.GetFormatName(193860);
            this.groupName.Size = new System.Drawing.Size(105, 17);
            this.groupName.TabIndex = 6;
            this.groupName.Text = StringTable.GetFormatName(193890);
            this.groupName.UseVisualStyleBackColor = true;
            // 
            // accessLabel
            // 
            this.accessLabel.AutoSize = true;
            this.accessLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.accessLabel.Location = new System.Drawing.Point(315, 249);
            this.accessLabel.Name = StringTable.GetFormatName(193928);
            this.accessLabel.Size = new System.Drawing.Size(103, 17);
            this.accessLabel.TabIndex = 5;
            this.accessLabel.Text = StringTable.GetFormatName(193962);
            this.accessLabel.UseVisualStyleBackColor = true;
            // 
            // slot026
            // 
            this.slot026.Controls.Add(this.slot039);
            this.slot026.Controls.Add(this.detailLabel);
            this.slot026.Controls.Add(this.emptyMessage);
            this.slot026.Controls.Add(this.slot042);
            this.slot026.Controls.Add(this.menuLabel);
            this.slot026.Controls.Add(this.captionLabel);
            this.slot026.Controls.Add(this.slot029);
            this.slot026.Controls.Add(this.slot030);
            this.slot026.Controls.Add(this.slot031);
            this.slot026.Controls.Add(this.slot032);
            this.slot026.Controls.Add(this.slot033);
            this.slot026.Controls.Add(this.slot034);
            this.slot026.Controls.Add(this.hintText);
            this.slot026.Controls.Add(this.slot036);
            this.slot026.Controls.Add(this.buttonCaption);
            this.slot026.Controls.Add(this.slot038);
            this.slot026.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.slot026.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.slot026.Location = new System.Drawing.Point(8, 38);
            this.slot026.Name = StringTable.GetFormatName(193998);
            this.slot026.Size = new System.Drawing.Size(270, 205);
            this.slot026.TabIndex = 4;
            this.slot026.TabStop = false;
            this.slot026.Text = StringTable.GetFormatName(194022);
            // 
            // slot039
            // 
            this.slot039.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.slot039.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.slot039.Font = new System.Drawing.Font(StringTable.GetFormatName(194038), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.slot039.Location = new System.Drawing.Point(222, 177);
            this.slot039.Name = StringTable.GetFormatName(194054);
            this.slot039.Size = new System.Drawing.Size(42, 22);
            this.slot039.TabIndex = 15;
            this.slot039.Text = StringTable.GetFormatName(194096);
            this.slot039.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.slot039.Click += new System.EventHandler(this.HandleSlot039Click);
            // 
            // detailLabel
            // 
            this.detailLabel.AutoSize = true;
            this.detailLabel.Location = new System.Drawing.Point(6, 182);
            this.detailLabel.Name = StringTable.GetFormatName(194106);
            this.detailLabel.Size = new System.Drawing.Size(80, 13);
            this.detailLabel.TabIndex = 14;
            this.detailLabel.Text = StringTable.GetFormatName(194148);
            // 
            // emptyMessage
            // 
            this.emptyMessage.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.emptyMessage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.emptyMessage.Font = new System.Drawing.Font(StringTable.GetFormatName(194182), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.emptyMessage.Location = new System.Drawing.Point(222, 155);
            this.emptyMessage.Name = StringTable.GetFormatName(194198);
            this.emptyMessage.Size = new System.Drawing.Size(42, 22);
            this.emptyMessage.TabIndex = 13;
            this.emptyMessage.Text = StringTable.GetFormatName(194238);
            this.emptyMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.emptyMessage.Click += new System.EventHandler(this.HandleEmptyMessageClick);
            // 
            // slot042
            // 
            this.slot042.AutoSize = true;
            this.slot042.Location = new System.Drawing.Point(6, 160);
            this.slot042.Name = StringTable.GetFormatName(194248);
            this.slot042.Size = new System.Drawing.Size(104, 13);
            this.slot042.TabIndex = 12;
            this.slot042.Text = StringTable.GetFormatName(194288);
            // 
            // menuLabel
            // 
            this.menuLabel.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.menuLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.menuLabel.Font = new System.Drawing.Font(StringTable.GetFormatName(194332), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.menuLabel.Location = new System.Drawing.Point(222, 133);
            this.menuLabel.Name = StringTable.GetFormatName(194348);
            this.menuLabel.Size = new System.Drawing.Size(42, 22);
            this.menuLabel.TabIndex = 11;
            this.menuLabel.Text = StringTable.GetFormatName(194378);
            this.menuLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.menuLabel.Click += new System.EventHandler(this.HandleMenuLabelClick);
            // 
            // captionLabel
            // 
            this.captionLabel.AutoSize = true;
            this.captionLabel.Location = new System.Drawing.Point(6, 138);
            this.captionLabel.Name = StringTable.GetFormatName(194388);
            this.captionLabel.Size = new System.Drawing.Size(69, 13);
            this.captionLabel.TabIndex = 10;
            this.captionLabel.Text = StringTable.GetFormatName(194418);
            // 
            // slot029
            // 
            this.slot029.BackColor = System.Drawing.Color.Blue;
            this.slot029.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.slot029.Font = new System.Drawing.Font(StringTable.GetFormatName(194450), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.slot029.Location = new System.Drawing.Point(222, 111);
            this.slot029.Name = StringTable.GetFormatName(194466);
            this.slot029.Size = new System.Drawing.Size(42, 22);
            this.slot029.TabIndex = 9;
            this.slot029.Text = StringTable.GetFormatName(194494);
            this.slot029.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.slot029.Click += new System.EventHandler(this.HandleSlot029Click);
            // 
            // slot030
            // 
            this.slot030.AutoSize = true;
            this.slot030.Location = new System.Drawing.Point(6, 116);
            this.slot030.Name = StringTable.GetFormatName(194504);
            this.slot030.Size = new System.Drawing.Size(131, 13);
            this.slot030.TabIndex = 8;
            this.slot030.Text = StringTable.GetFormatName(194536);
            // 
            // slot031
            // 
            this.slot031.BackColor = System.Drawing.Color.Red;
            this.slot031.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.slot031.Font = new System.Drawing.Font(StringTable.GetFormatName(194594), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.slot031.Location = new System.Drawing.Point(222, 89);
            this.slot031.Name = StringTable.GetFormatName(194610);
            this.slot031.Size = new System.Drawing.Size(42, 22);
            this.slot031.TabIndex = 7;
            this.slot031.Text = StringTable.GetFormatName(194640);
            this.slot031.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.slot031.Click += new System.EventHandler(this.HandleSlot031Click);
            // 
            // slot032
            // 
            this.slot032.AutoSize = true;
            this.slot032.Location = new System.Drawing.Point(6, 94);
            this.slot032.Name = StringTable.GetFormatName(194650);
            this.slot032.Size = new System.Drawing.Size(135, 13);
            this.slot032.TabIndex = 6;
            this.slot032.Text = StringTable.GetFormatName(194684);
            // 
            // slot033
            // 
            this.slot033.BackColor = System.Drawing.Color.FromArgb(255, 255, 128);
            this.slot033.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.slot033.Font = new System.Drawing.Font(StringTable.GetFormatName(194744), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.slot033.ForeColor = System.Drawing.Color.Black;
            this.slot033.Location = new System.Drawing.Point(222, 67);
            this.slot033.Name = StringTable.GetFormatName(194760);
            this.slot033.Size = new System.Drawing.Size(42, 22);
            this.slot033.TabIndex = 5;
            this.slot033.Text = StringTable.GetFormatName(194790);
            this.slot033.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.slot033.Click += new System.EventHandler(this.HandleSlot033Click);
            // 
            // slot034
            // 
            this.slot034.AutoSize = true;
            this.slot034.Location = new System.Drawing.Point(6, 72);
            this.slot034.Name = StringTable.GetFormatName(194800);
            this.slot034.Size = new System.Drawing.Size(163, 13);
            this.slot034.TabIndex = 4;
            this.slot034.Text = StringTable.GetFormatName(194830);
            // 
            // hintText
            // 
            this.hintText.BackColor = System.Drawing.Color.Black;
            this.hintText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.hintText.Font = new System.Drawing.Font(StringTable.GetFormatName(194900), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.hintText.Location = new System.Drawing.Point(222, 45);
            this.hintText.Name = StringTable.GetFormatName(194916);
            this.hintText.Size = new System.Drawing.Size(42, 22);
            this.hintText.TabIndex = 3;
            this.hintText.Text = StringTable.GetFormatName(194948);
            this.hintText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.hintText.Click += new System.EventHandler(this.HandleHintTextClick);
            // 
            // slot036
            // 
            this.slot036.AutoSize = true;
            this.slot036.Location = new System.Drawing.Point(6, 50);
            this.slot036.Name = StringTable.GetFormatName(194958);
            this.slot036.Size = new System.Drawing.Size(54, 13);
            this.slot036.TabIndex = 2;
            this.slot036.Text = StringTable.GetFormatName(194980);
            // 
            // buttonCaption
            // 
            this.buttonCaption.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.buttonCaption.Font = new System.Drawing.Font(StringTable.GetFormatName(195004), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonCaption.Location = new System.Drawing.Point(222, 23);
            this.buttonCaption.Name = StringTable.GetFormatName(195020);
            this.buttonCaption.Size = new System.Drawing.Size(42, 22);
            this.buttonCaption.TabIndex = 1;
            this.buttonCaption.Text = StringTable.GetFormatName(195052);
            this.buttonCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.buttonCaption.Click += new System.EventHandler(this.HandleButtonCaptionClick);
            // 
            // slot038
            // 
            this.slot038.AutoSize = true;
            this.slot038.Location = new System.Drawing.Point(6, 28);
            this.slot038.Name = StringTable.GetFormatName(195062);
            this.slot038.Size = new System.Drawing.Size(89, 13);
            this.slot038.TabIndex = 0;
            this.slot038.Text = StringTable.GetFormatName(195094);
            // 
            // slot025
            // 
            this.slot025.BackColor = System.Drawing.Color.Gray;
            this.slot025.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.slot025.ForeColor = System.Drawing.Color.White;
            this.slot025.Location = new System.Drawing.Point(8, 3);
            this.slot025.Name = StringTable.GetFormatName(195130);
            this.slot025.Size = new System.Drawing.Size(270, 32);
            this.slot025.TabIndex = 3;
            this.slot025.Text = StringTable.GetFormatName(195152);
            this.slot025.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // slot008
            // 
            this.slot008.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.slot008.Controls.Add(this.backupFolder);
            this.slot008.Controls.Add(this.errorText);
            this.slot008.Controls.Add(this.slot064);
            this.slot008.Controls.Add(this.slot065);
            this.slot008.Controls.Add(this.fileName);
            this.slot008.Controls.Add(this.slot059);
            this.slot008.Controls.Add(this.slot045);
            this.slot008.Controls.Add(this.slot046);
            this.slot008.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.slot008.Location = new System.Drawing.Point(4, 22);
            this.slot008.Name = StringTable.GetFormatName(195364);
            this.slot008.Padding = new System.Windows.Forms.Padding(3);
            this.slot008.Size = new System.Drawing.Size(504, 279);
            this.slot008.TabIndex = 3;
            this.slot008.Text = StringTable.GetFormatName(195378);
            // 
            // backupFolder
            // 
            this.backupFolder.AutoSize = true;
            this.backupFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.backupFolder.Location = new System.Drawing.Point(290, 186);
            this.backupFolder.Name = StringTable.GetFormatName(195400);
            this.backupFolder.Size = new System.Drawing.Size(105, 17);
            this.backupFolder.TabIndex = 11;
            this.backupFolder.Text = StringTable.GetFormatName(195430);
            this.backupFolder.UseVisualStyleBackColor = true;
            // 
            // errorText
            // 
            this.errorText.AutoSize = true;
            this.errorText.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.errorText.Location = new System.Drawing.Point(290, 109);
            this.errorText.Name = StringTable.GetFormatName(195468);
            this.errorText.Size = new System.Drawing.Size(105, 17);
            this.errorText.TabIndex = 10;
            this.errorText.Text = StringTable.GetFormatName(195502);
            this.errorText.UseVisualStyleBackColor = true;
            // 
            // slot064
            // 
            this.slot064.AutoSize = true;
            this.slot064.Location = new System.Drawing.Point(287, 131);
            this.slot064.Name = StringTable.GetFormatName(195538);
            this.slot064.Size = new System.Drawing.Size(63, 13);
            this.slot064.TabIndex = 9;
            this.slot064.Text = StringTable.GetFormatName(195566);
            // 
            // slot065
            // 
            this.slot065.AutoSize = false;
            this.slot065.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.slot065.Location = new System.Drawing.Point(282, 147);
            this.slot065.Maximum = 50;
            this.slot065.Name = StringTable.GetFormatName(195594);
            this.slot065.Size = new System.Drawing.Size(132, 33);
            this.slot065.TabIndex = 8;
            this.slot065.TickFrequency = 5;
            this.slot065.Value = 10;
            // 
            // fileName
            // 
            this.fileName.AutoSize = false;
            this.fileName.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.fileName.Location = new System.Drawing.Point(284, 70);
            this.fileName.Maximum = 50;
            this.fileName.Name = StringTable.GetFormatName(195620);
            this.fileName.Size = new System.Drawing.Size(110, 33);
            this.fileName.TabIndex = 7;
            this.fileName.TickFrequency = 5;
            this.fileName.Value = 10;
            // 
            // slot059
            // 
            this.slot059.AutoSize = true;
            this.slot059.Location = new System.Drawing.Point(287, 54);
            this.slot059.Name = StringTable.GetFormatName(195648);
            this.slot059.Size = new System.Drawing.Size(72, 13);
            this.slot059.TabIndex = 6;
            this.slot059.Text = StringTable.GetFormatName(195678);
            // 
            // slot045
            // 
            this.slot045.BackColor = System.Drawing.Color.Gray;
            this.slot045.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.slot045.ForeColor = System.Drawing.Color.Transparent;
            this.slot045.Location = new System.Drawing.Point(8, 3);
            this.slot045.Name = StringTable.GetFormatName(195708);
            this.slot045.Size = new System.Drawing.Size(270, 47);
            this.slot045.TabIndex = 5;
            this.slot045.Text = StringTable.GetFormatName(195724);
            this.slot045.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // slot046
            // 
            this.slot046.Controls.Add(this.iconName);
            this.slot046.Controls.Add(this.slot061);
            this.slot046.Controls.Add(this.searchQuery);
            this.slot046.Controls.Add(this.slot048);
            this.slot046.Controls.Add(this.reportTitle);
            this.slot046.Controls.Add(this.slot050);
            this.slot046.Controls.Add(this.dateFormat);
            this.slot046.Controls.Add(this.slot052);
            this.slot046.Controls.Add(this.slot053);
            this.slot046.Controls.Add(this.slot054);
            this.slot046.Controls.Add(this.columnName);
            this.slot046.Controls.Add(this.slot056);
            this.slot046.Controls.Add(this.filterText);
            this.slot046.Controls.Add(this.slot058);
            this.slot046.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.slot046.Location = new System.Drawing.Point(8, 53);
            this.slot046.Name = StringTable.GetFormatName(195950);
            this.slot046.Size = new System.Drawing.Size(270, 172);
            this.slot046.TabIndex = 3;
            this.slot046.TabStop = false;
            this.slot046.Text = StringTable.GetFormatName(195976);
            // 
            // iconName
            // 
            this.iconName.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.iconName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.iconName.Font = new System.Drawing.Font(StringTable.GetFormatName(195992), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.iconName.Location = new System.Drawing.Point(222, 144);
            this.iconName.Name = StringTable.GetFormatName(196008);
            this.iconName.Size = new System.Drawing.Size(42, 22);
            this.iconName.TabIndex = 13;
            this.iconName.Text = StringTable.GetFormatName(196040);
            this.iconName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.iconName.Click += new System.EventHandler(this.HandleIconNameClick);
            // 
            // slot061
            // 
            this.slot061.AutoSize = true;
            this.slot061.Location = new System.Drawing.Point(6, 149);
            this.slot061.Name = StringTable.GetFormatName(196050);
            this.slot061.Size = new System.Drawing.Size(76, 13);
            this.slot061.TabIndex = 12;
            this.slot061.Text = StringTable.GetFormatName(196082);
            // 
            // searchQuery
            // 
            this.searchQuery.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.searchQuery.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.searchQuery.Font = new System.Drawing.Font(StringTable.GetFormatName(196116), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.searchQuery.Location = new System.Drawing.Point(222, 122);
            this.searchQuery.Name = StringTable.GetFormatName(196132);
            this.searchQuery.Size = new System.Drawing.Size(42, 22);
            this.searchQuery.TabIndex = 11;
            this.searchQuery.Text = StringTable.GetFormatName(196158);
            this.searchQuery.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.searchQuery.Click += new System.EventHandler(this.HandleSearchQueryClick);
            // 
            // slot048
            // 
            this.slot048.AutoSize = true;
            this.slot048.Location = new System.Drawing.Point(6, 127);
            this.slot048.Name = StringTable.GetFormatName(196168);
            this.slot048.Size = new System.Drawing.Size(65, 13);
            this.slot048.TabIndex = 10;
            this.slot048.Text = StringTable.GetFormatName(196194);
            // 
            // reportTitle
            // 
            this.reportTitle.BackColor = System.Drawing.Color.Blue;
            this.reportTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.reportTitle.Font = new System.Drawing.Font(StringTable.GetFormatName(196222), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.reportTitle.Location = new System.Drawing.Point(222, 100);
            this.reportTitle.Name = StringTable.GetFormatName(196238);
            this.reportTitle.Size = new System.Drawing.Size(42, 22);
            this.reportTitle.TabIndex = 9;
            this.reportTitle.Text = StringTable.GetFormatName(196262);
            this.reportTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.reportTitle.Click += new System.EventHandler(this.HandleReportTitleClick);
            // 
            // slot050
            // 
            this.slot050.AutoSize = true;
            this.slot050.Location = new System.Drawing.Point(6, 105);
            this.slot050.Name = StringTable.GetFormatName(196272);
            this.slot050.Size = new System.Drawing.Size(57, 13);
            this.slot050.TabIndex = 8;
            this.slot050.Text = StringTable.GetFormatName(196296);
            // 
            // dateFormat
            // 
            this.dateFormat.BackColor = System.Drawing.Color.Red;
            this.dateFormat.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dateFormat.Font = new System.Drawing.Font(StringTable.GetFormatName(196322), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.dateFormat.Location = new System.Drawing.Point(222, 78);
            this.dateFormat.Name = StringTable.GetFormatName(196338);
            this.dateFormat.Size = new System.Drawing.Size(42, 22);
            this.dateFormat.TabIndex = 7;
            this.dateFormat.Text = StringTable.GetFormatName(196368);
            this.dateFormat.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.dateFormat.Click += new System.EventHandler(this.HandleDateFormatClick);
            // 
            // slot052
            // 
            this.slot052.AutoSize = true;
            this.slot052.Location = new System.Drawing.Point(6, 83);
            this.slot052.Name = StringTable.GetFormatName(196378);
            this.slot052.Size = new System.Drawing.Size(50, 13);
            this.slot052.TabIndex = 6;
            this.slot052.Text = StringTable.GetFormatName(196408);
            // 
            // slot053
            // 
            this.slot053.BackColor = System.Drawing.Color.FromArgb(255, 255, 128);
            this.slot053.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.slot053.Font = new System.Drawing.Font(StringTable.GetFormatName(196430), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.slot053.ForeColor = System.Drawing.Color.Black;
            this.slot053.Location = new System.Drawing.Point(222, 56);
            this.slot053.Name = StringTable.GetFormatName(196446);
            this.slot053.Size = new System.Drawing.Size(42, 22);
            this.slot053.TabIndex = 5;
            this.slot053.Text = StringTable.GetFormatName(196478);
            this.slot053.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.slot053.Click += new System.EventHandler(this.HandleSlot053Click);
            // 
            // slot054
            // 
            this.slot054.AutoSize = true;
            this.slot054.Location = new System.Drawing.Point(6, 61);
            this.slot054.Name = StringTable.GetFormatName(196488);
            this.slot054.Size = new System.Drawing.Size(78, 13);
            this.slot054.TabIndex = 4;
            this.slot054.Text = StringTable.GetFormatName(196520);
            // 
            // columnName
            // 
            this.columnName.BackColor = System.Drawing.Color.Black;
            this.columnName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.columnName.Font = new System.Drawing.Font(StringTable.GetFormatName(196556), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.columnName.Location = new System.Drawing.Point(222, 34);
            this.columnName.Name = StringTable.GetFormatName(196572);
            this.columnName.Size = new System.Drawing.Size(42, 22);
            this.columnName.TabIndex = 3;
            this.columnName.Text = StringTable.GetFormatName(196606);
            this.columnName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.columnName.Click += new System.EventHandler(this.HandleColumnNameClick);
            // 
            // slot056
            // 
            this.slot056.AutoSize = true;
            this.slot056.Location = new System.Drawing.Point(6, 39);
            this.slot056.Name = StringTable.GetFormatName(196616);
            this.slot056.Size = new System.Drawing.Size(67, 13);
            this.slot056.TabIndex = 2;
            this.slot056.Text = StringTable.GetFormatName(196652);
            // 
            // filterText
            // 
            this.filterText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.filterText.Font = new System.Drawing.Font(StringTable.GetFormatName(196680), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.filterText.Location = new System.Drawing.Point(222, 12);
            this.filterText.Name = StringTable.GetFormatName(196696);
            this.filterText.Size = new System.Drawing.Size(42, 22);
            this.filterText.TabIndex = 1;
            this.filterText.Text = StringTable.GetFormatName(196728);
            this.filterText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.filterText.Click += new System.EventHandler(this.HandleFilterTextClick);
            // 
            // slot058
            // 
            this.slot058.AutoSize = true;
            this.slot058.Location = new System.Drawing.Point(6, 17);
            this.slot058.Name = StringTable.GetFormatName(196738);
            this.slot058.Size = new System.Drawing.Size(89, 13);
            this.slot058.TabIndex = 0;
            this.slot058.Text = StringTable.GetFormatName(196770);
            // 
            // slot022
            // 
            this.slot022.Location = new System.Drawing.Point(109, 312);
            this.slot022.Name = StringTable.GetFormatName(196806);
            this.slot022.Size = new System.Drawing.Size(75, 23);
            this.slot022.TabIndex = 1;
            this.slot022.Text = StringTable.GetFormatName(196820);
            this.slot022.UseVisualStyleBackColor = true;
            this.slot022.Click += new System.EventHandler(this.HandleOkClick);
            // 
            // slot023
            // 
            this.slot023.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.slot023.Location = new System.Drawing.Point(320, 312);
            this.slot023.Name = StringTable.GetFormatName(196828);
            this.slot023.Size = new System.Drawing.Size(75, 23);
            this.slot023.TabIndex = 2;
            this.slot023.Text = StringTable.GetFormatName(196850);
            this.slot023.UseVisualStyleBackColor = true;
            this.slot023.Click += new System.EventHandler(this.HandleCancelClick);
            // 
            // slot074
            // 
            this.slot074.Location = new System.Drawing.Point(213, 312);
            this.slot074.Name = StringTable.GetFormatName(196866);
            this.slot074.Size = new System.Drawing.Size(75, 23);
            this.slot074.TabIndex = 3;
            this.slot074.Text = StringTable.GetFormatName(196886);
            this.slot074.UseVisualStyleBackColor = true;
            this.slot074.Click += new System.EventHandler(this.HandleLoad);
            // 
            // CacheViewerForm
            // 
            this.AcceptButton = this.slot022;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.CancelButton = this.slot023;
            this.ClientSize = new System.Drawing.Size(517, 341);
            this.Controls.Add(this.slot074);
            this.Controls.Add(this.slot023);
            this.Controls.Add(this.slot022);
            this.Controls.Add(this.slot003);
            this.Font = new System.Drawing.Font(StringTable.GetFormatName(196900), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = StringTable.GetFormatName(196916);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = StringTable.GetFormatName(196940);
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HandleFormClosing);
            this.Load += new System.EventHandler(this.HandleFormLoad);
            this.slot003.ResumeLayout(false);
            this.slot004.ResumeLayout(false);
            this.slot101.ResumeLayout(false);
            this.slot094.ResumeLayout(false);
            this.slot094.PerformLayout();
            this.slot068.ResumeLayout(false);
            this.slot068.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.linkLabel)).EndInit();
            this.slot005.ResumeLayout(false);
            this.slot005.PerformLayout();
            this.slot006.ResumeLayout(false);
            this.slot006.PerformLayout();
            this.slot007.ResumeLayout(false);
            this.slot007.PerformLayout();
            this.slot079.ResumeLayout(false);
            this.slot079.PerformLayout();
            this.slot026.ResumeLayout(false);
            this.slot026.PerformLayout();
            this.slot008.ResumeLayout(false);
            this.slot008.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.slot065)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fileName)).EndInit();
            this.slot046.ResumeLayout(false);
            this.slot046.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

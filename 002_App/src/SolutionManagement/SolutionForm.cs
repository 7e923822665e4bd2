/*
 * Shows solution records in a searchable list and records the id of the row the user picks. The
 * caller passes records to LoadSolutions, which flattens each one into a SolutionRow for the list
 * view. Typing in the search box sets or clears the list's extra filter. Selection changes update
 * SelectedId, which the caller reads after the form closes. OK and Cancel both just close the
 * form, and each button's DialogResult tells the caller which one was pressed.
 */
using Columns;
using Localization3;
using ButtonImageDisplay;
using Platform;
using SollaBex.Core;
using SollaBex.HttpApi.Paid;
using RepeatGradientButtons;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SolutionManagement
{
    public class SolutionForm : Form
    {
        // Required designer variable.
        private IContainer components = null;

        public SolutionForm()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
        }
        /// <summary>
        /// Holds the Id of the last selected SolutionRow, or 0 if the selected object is not a
        /// SolutionRow; it starts at 0 before any selection.
        /// </summary>
        public int SelectedId;
        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            // The component container is released only on an explicit dispose, not when called
            // from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The list runs in virtual mode with filtering enabled, and each column's AspectName comes
        /// from StringTable. The author column is hidden and disabled. DisplayIndex values 10 and 9
        /// put the hash column before the software column on screen.
        /// </summary>
        private void InitializeComponent()
        {
            this.okButton = new GradientRepeatButton();
            this.solutionListView = new ModuleListViewBase();
            this.authorColumn = new ListColumn();
            this.titleColumn = new ListColumn();
            this.carColumn = new ListColumn();
            this.ecuIdColumn = new ListColumn();
            this.hardwareColumn = new ListColumn();
            this.modelColumn = new ListColumn();
            this.ecuColumn = new ListColumn();
            this.softwareNumberColumn = new ListColumn();
            this.brandColumn = new ListColumn();
            this.softwareColumn = new ListColumn();
            this.hashColumn = new ListColumn();
            this.infoLabel = new System.Windows.Forms.Label();
            this.searchTextBox = new System.Windows.Forms.TextBox();
            this.searchLabel = new System.Windows.Forms.Label();
            this.cancelButton = new GradientRepeatButton();
            ((System.ComponentModel.ISupportInitialize)(this.solutionListView)).BeginInit();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.Checked = false;
            this.okButton.SetSuspended(false);
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.FlatAppearance.BorderColor = Color.Gray;
            this.okButton.FlatAppearance.MouseDownBackColor = Color.Gray;
            this.okButton.FlatAppearance.MouseOverBackColor = Color.Gray;
            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.okButton.ForeColor = Color.FromArgb(224, 224, 224);
            this.okButton.GradientBeginColor = Color.FromArgb(40, 40, 40);
            this.okButton.PressedGradientBeginColor = Color.FromArgb(40, 40, 40);
            this.okButton.PressedGradientEndColor = Color.FromArgb(0, 64, 0);
            this.okButton.GradientEndColor = Color.FromArgb(40, 40, 40);
            this.okButton.FocusGradientBeginColor = Color.FromArgb(40, 40, 40);
            this.okButton.FocusGradientEndColor = Color.Green;
            this.okButton.RepeatOnHold = false;
            this.okButton.RepeatInterval = 100;
            this.okButton.Location = new System.Drawing.Point(13, 508);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 30;
            this.okButton.Text = "OK";
            this.okButton.SetImageAlignment(default(DisplayMode2));
            this.okButton.SetTag(null);
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // solutionListView
            // 
            this.solutionListView.AllColumns.Add(this.authorColumn);
            this.solutionListView.AllColumns.Add(this.titleColumn);
            this.solutionListView.AllColumns.Add(this.carColumn);
            this.solutionListView.AllColumns.Add(this.ecuIdColumn);
            this.solutionListView.AllColumns.Add(this.hardwareColumn);
            this.solutionListView.AllColumns.Add(this.modelColumn);
            this.solutionListView.AllColumns.Add(this.ecuColumn);
            this.solutionListView.AllColumns.Add(this.softwareNumberColumn);
            this.solutionListView.AllColumns.Add(this.brandColumn);
            this.solutionListView.AllColumns.Add(this.softwareColumn);
            this.solutionListView.AllColumns.Add(this.hashColumn);
            this.solutionListView.AllowColumnReorder = true;
            this.solutionListView.AlternateRowBackColor = Color.FromArgb(255, 240, 240);
            this.solutionListView.BackColor = Color.White;
            this.solutionListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.authorColumn,
            this.titleColumn,
            this.carColumn,
            this.ecuIdColumn,
            this.hardwareColumn,
            this.modelColumn,
            this.ecuColumn,
            this.softwareNumberColumn,
            this.brandColumn,
            this.softwareColumn,
            this.hashColumn});
            this.solutionListView.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.solutionListView.FullRowSelect = true;
            this.solutionListView.GridLines = true;
            this.solutionListView.HighlightBackgroundColor = Color.White;
            this.solutionListView.Location = new System.Drawing.Point(13, 37);
            this.solutionListView.Name = "solutionListView";
            this.solutionListView.ShowGroups = false;
            this.solutionListView.ShowItemToolTips = true;
            this.solutionListView.Size = new System.Drawing.Size(886, 465);
            this.solutionListView.TabIndex = 32;
            this.solutionListView.UseAlternatingBackColors = true;
            this.solutionListView.UseCompatibleStateImageBehavior = false;
            this.solutionListView.UseFiltering = true;
            this.solutionListView.View = System.Windows.Forms.View.Details;
            this.solutionListView.VirtualMode = true;
            this.solutionListView.SelectedIndexChanged += new System.EventHandler(this.solutionListView_SelectedIndexChanged);
            // 
            // authorColumn
            // 
            this.authorColumn.AspectName = StringTable.GetFormatName(185906);
            this.authorColumn.SetCellPadding(null);
            this.authorColumn.IsCheckable = false;
            this.authorColumn.IsVisible = false;
            this.authorColumn.IsEnabled = false;
            this.authorColumn.Text = "Author";
            this.authorColumn.Width = 40;
            // 
            // titleColumn
            // 
            this.titleColumn.AspectName = StringTable.GetFormatName(185920);
            this.titleColumn.SetCellPadding(null);
            this.titleColumn.Text = "Title";
            this.titleColumn.Width = 70;
            // 
            // carColumn
            // 
            this.carColumn.AspectName = StringTable.GetFormatName(185960);
            this.carColumn.SetCellPadding(null);
            this.carColumn.Text = "Car";
            this.carColumn.Width = 100;
            // 
            // ecuIdColumn
            // 
            this.ecuIdColumn.AspectName = StringTable.GetFormatName(185988);
            this.ecuIdColumn.SetCellPadding(null);
            this.ecuIdColumn.Text = "Ecu ID";
            this.ecuIdColumn.Width = 80;
            // 
            // hardwareColumn
            // 
            this.hardwareColumn.AspectName = StringTable.GetFormatName(186016);
            this.hardwareColumn.SetCellPadding(null);
            this.hardwareColumn.Text = "Hardware";
            this.hardwareColumn.Width = 80;
            // 
            // modelColumn
            // 
            this.modelColumn.AspectName = StringTable.GetFormatName(186044);
            this.modelColumn.SetCellPadding(null);
            this.modelColumn.Text = "Model";
            this.modelColumn.Width = 80;
            // 
            // ecuColumn
            // 
            this.ecuColumn.AspectName = StringTable.GetFormatName(186090);
            this.ecuColumn.SetCellPadding(null);
            this.ecuColumn.Text = "Ecu";
            this.ecuColumn.Width = 100;
            // 
            // softwareNumberColumn
            // 
            this.softwareNumberColumn.AspectName = StringTable.GetFormatName(186120);
            this.softwareNumberColumn.SetCellPadding(null);
            this.softwareNumberColumn.Text = "Sw Number";
            this.softwareNumberColumn.Width = 100;
            // 
            // brandColumn
            // 
            this.brandColumn.AspectName = StringTable.GetFormatName(186176);
            this.brandColumn.SetCellPadding(null);
            this.brandColumn.Text = "Brand";
            this.brandColumn.Width = 100;
            // 
            // softwareColumn
            // 
            this.softwareColumn.AspectName = StringTable.GetFormatName(186232);
            this.softwareColumn.SetCellPadding(null);
            this.softwareColumn.DisplayIndex = 10;
            this.softwareColumn.Text = "Sw № 1";
            this.softwareColumn.Width = 30;
            // 
            // hashColumn
            // 
            this.hashColumn.AspectName = StringTable.GetFormatName(186268);
            this.hashColumn.SetCellPadding(null);
            this.hashColumn.DisplayIndex = 9;
            this.hashColumn.Text = "Hash";
            this.hashColumn.Width = 100;
            // 
            // infoLabel
            // 
            this.infoLabel.BackColor = Color.FromArgb(255, 255, 192);
            this.infoLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.infoLabel.ForeColor = Color.Black;
            this.infoLabel.Location = new System.Drawing.Point(12, 10);
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.Size = new System.Drawing.Size(613, 21);
            this.infoLabel.TabIndex = 35;
            this.infoLabel.Text = "label1";
            this.infoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // searchTextBox
            // 
            this.searchTextBox.BackColor = Color.FromArgb(64, 64, 64);
            this.searchTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.searchTextBox.ForeColor = Color.White;
            this.searchTextBox.Location = new System.Drawing.Point(677, 10);
            this.searchTextBox.Name = "searchTextBox";
            this.searchTextBox.Size = new System.Drawing.Size(222, 21);
            this.searchTextBox.TabIndex = 34;
            this.searchTextBox.TextChanged += new System.EventHandler(this.searchTextBox_TextChanged);
            // 
            // searchLabel
            // 
            this.searchLabel.AutoSize = true;
            this.searchLabel.Location = new System.Drawing.Point(631, 13);
            this.searchLabel.Name = "searchLabel";
            this.searchLabel.Size = new System.Drawing.Size(40, 13);
            this.searchLabel.TabIndex = 33;
            this.searchLabel.Text = "Search";
            // 
            // cancelButton
            // 
            this.cancelButton.Checked = false;
            this.cancelButton.SetSuspended(false);
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.FlatAppearance.BorderColor = Color.Gray;
            this.cancelButton.FlatAppearance.MouseDownBackColor = Color.Gray;
            this.cancelButton.FlatAppearance.MouseOverBackColor = Color.Gray;
            this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cancelButton.ForeColor = Color.FromArgb(224, 224, 224);
            this.cancelButton.GradientBeginColor = Color.FromArgb(40, 40, 40);
            this.cancelButton.PressedGradientBeginColor = Color.FromArgb(40, 40, 40);
            this.cancelButton.PressedGradientEndColor = Color.FromArgb(64, 0, 0);
            this.cancelButton.GradientEndColor = Color.FromArgb(40, 40, 40);
            this.cancelButton.FocusGradientBeginColor = Color.FromArgb(40, 40, 40);
            this.cancelButton.FocusGradientEndColor = Color.Maroon;
            this.cancelButton.RepeatOnHold = false;
            this.cancelButton.RepeatInterval = 100;
            this.cancelButton.Location = new System.Drawing.Point(824, 508);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 31;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.SetImageAlignment(default(DisplayMode2));
            this.cancelButton.SetTag(null);
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // SolutionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(40, 40, 40);
            this.ClientSize = new System.Drawing.Size(915, 541);
            this.Controls.Add(this.solutionListView);
            this.Controls.Add(this.infoLabel);
            this.Controls.Add(this.searchTextBox);
            this.Controls.Add(this.searchLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Font = new System.Drawing.Font(StringTable.GetFormatName(186666), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ForeColor = Color.FromArgb(224, 224, 224);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "SolutionForm";
            this.Text = "Extended Ecu Selector";
            this.Load += new System.EventHandler(this.SolutionForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.solutionListView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IContainer designerPlaceholder;
        private GradientRepeatButton okButton;
        private ModuleListViewBase solutionListView;
        private ListColumn authorColumn;
        private System.Windows.Forms.Label infoLabel;
        private System.Windows.Forms.TextBox searchTextBox;
        private System.Windows.Forms.Label searchLabel;
        private ListColumn titleColumn;
        private ListColumn carColumn;
        private ListColumn ecuIdColumn;
        private ListColumn hardwareColumn;
        private ListColumn modelColumn;
        private ListColumn ecuColumn;
        private ListColumn softwareNumberColumn;
        private ListColumn brandColumn;
        private ListColumn softwareColumn;
        private ListColumn hashColumn;
        private GradientRepeatButton cancelButton;

        #region Event Handlers

        public void LoadSolutions(IEnumerable<SolutionDto> solution)
        {
            // ToList forces every row to be built here, so each record's project info is
            // deserialized once, and any deserialization error surfaces in this call.
            var columns = solution.Select(s => new SolutionRow(s));
            solutionListView.SetObjects(columns.ToList());
        }

        private void SolutionForm_Load(object sender, EventArgs e)
        {
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // The button's DialogResult is already OK, so the form's ShowDialog caller sees OK
            // even though this handler only closes the form.
            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void searchTextBox_TextChanged(object sender, EventArgs e)
        {
            // An empty search box removes the extra filter so every loaded row shows again.
            if (string.IsNullOrEmpty(searchTextBox.Text))
            {
                solutionListView.AdditionalFilter = null;
            }
            else
            {
                // The whole box text is passed as one search term to FilterBuilder.Contains.
                solutionListView.AdditionalFilter = FilterBuilder.Contains(solutionListView, new string[] { searchTextBox.Text });
            }
        }

        private void solutionListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When the selection is cleared, SelectedId keeps its old value: select the row with
            // Id 7, then deselect, and SelectedId stays 7.
            if (solutionListView.SelectedObject == null)
            {
                return;
            }
            SolutionRow row = solutionListView.SelectedObject as SolutionRow;
            if (row == null)
            {
                SelectedId = 0;
            }
            else
            {
                SelectedId = row.Id;
            }
        }

        /// <summary>
        /// Model class that contains data from Paid.SolutionDto linearization
        /// because its a nested object, singluar class easier to present
        /// </summary>
        internal class SolutionRow
        {
            private int id;
            private int serviceId;
            private string title;
            private string brand;
            private string model;
            private string version;
            private string ecuType;
            private string hardwareNumber;
            private string softwareNumber;
            private int authorId;
            private string hash;
            public Int32 Id { get => id; set => id = value; }
            public Int32 ServiceId { get => serviceId; set => serviceId = value; }
            public String Title { get => title; set => title = value; }
            public String Brand { get => brand; set => brand = value; }
            public String Model { get => model; set => model = value; }
            /// <summary>
            /// Version is exposed through get and set methods rather than a property, and it is
            /// filled with the ECU brand.
            /// </summary>
            public String GetVersion() => version;
            public void SetVersion(String value) => version = value;
            public String EcuType { get => ecuType; set => ecuType = value; }
            public String HardwareNumber { get => hardwareNumber; set => hardwareNumber = value; }
            public String SoftwareNumber { get => softwareNumber; set => softwareNumber = value; }
            public Int32 AuthorId { get => authorId; set => authorId = value; }
            public String Hash { get => hash; set => hash = value; }

            public SolutionRow(SolutionDto s)
            {
                Id = s.Id;
                // A null ServiceId on the record becomes 0.
                ServiceId = s.ServiceId ?? 0;
                Title = s.Title;
                // AuthorId is always 0 here, whatever the record holds.
                AuthorId = 0;
                Hash = s.Hash;
                // The remaining fields come from the nested serialized project info, which is
                // decoded once per row.
                ProjectInfo projectInfo = s.SerializedProjectInfo.Deserialize<ProjectInfo>();
                Brand = projectInfo.CarBrand;
                Model = projectInfo.CarModel;
                SetVersion(projectInfo.EcuBrand);
                EcuType = projectInfo.EcuType;
                HardwareNumber = projectInfo.EcuPartNumber;
                SoftwareNumber = projectInfo.EcuSoftwareNumber;
            }
        }
        #endregion
    }
}

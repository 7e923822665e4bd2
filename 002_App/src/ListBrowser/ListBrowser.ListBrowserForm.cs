/*
 * Shows a change history as a numbered list in a dockable window. SetHistory stores the history,
 * subscribes to its Changed event and fills the list, and each later Changed event refills it
 * through PopulateList. Every fill rebuilds all rows in enumeration order, numbers them from 1,
 * keeps each entry's id in the row's Tag, and selects and scrolls to the last row.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.History;

namespace ListBrowser
{
    public class ListBrowserForm : FentaNia.DockableForm
    {
        #region fields

        private ChangeHistory history;

        private IContainer components;
        #endregion

        private ListView listView;
        private ColumnHeader numberColumn;
        private ColumnHeader descriptionColumn;

        public ListBrowserForm()
            : base("ListBrowserForm")
        {
            InitializeComponent();
        }

        public void SetHistory(ChangeHistory history)
        {
            this.history = history;
            this.history.Changed += OnHistoryChanged;
            PopulateList();
        }

        private void OnHistoryChanged(object sender, EventArgs e)
        {
            PopulateList();
        }

        public void PopulateList()
        {
            // Clearing first makes each call a full rebuild, so rows are not duplicated when
            // Changed fires repeatedly.
            this.listView.Items.Clear();
            int i = 0;
            foreach (Models3.ChangeEntry entry in this.history)
            {
                i = i + 1;
                // The first column shows the 1-based position rather than the id, so the third
                // entry enumerated shows "3".
                ListViewItem item = new ListViewItem(i.ToString());
                item.Tag = entry.GetId;
                item.SubItems.Add((string)entry.Description);
                this.listView.Items.Add(item);
            }

            // With an empty history no row exists, so nothing is selected or scrolled.
            if (this.listView.Items.Count > 0)
            {
                this.listView.Items[this.listView.Items.Count - 1].Selected = true;
                this.listView.EnsureVisible(this.listView.Items.Count - 1);
            }
        }

        private void ListBrowserForm_Load(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.listView = new ListView();
            this.numberColumn = new ColumnHeader();
            this.descriptionColumn = new ColumnHeader();
            this.SuspendLayout();
            this.listView.Activation = ItemActivation.OneClick;
            this.listView.BackColor = Color.FromArgb(224, 224, 224);
            this.listView.BorderStyle = BorderStyle.FixedSingle;
            this.listView.Columns.AddRange(new ColumnHeader[] {
                this.numberColumn,
                this.descriptionColumn});
            this.listView.Dock = DockStyle.Fill;
            this.listView.Font = new Font(Localization3.StringTable.GetFormatName(5384), 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.listView.ForeColor = Color.Black;
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.listView.HotTracking = true;
            this.listView.HoverSelection = true;
            this.listView.Location = new Point(0, 0);
            this.listView.MultiSelect = false;
            this.listView.Name = Localization3.StringTable.GetFormatName(5400);
            this.listView.Size = new Size(352, 332);
            this.listView.TabIndex = 0;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = View.Details;
            this.numberColumn.Text = Localization3.StringTable.GetFormatName(5424);
            this.numberColumn.Width = 36;
            this.descriptionColumn.Text = Localization3.StringTable.GetFormatName(5430);
            this.descriptionColumn.Width = 284;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(64, 64, 64);
            this.ClientSize = new Size(352, 332);
            this.Controls.Add(this.listView);
            this.Name = Localization3.StringTable.GetFormatName(5456);
            this.Text = Localization3.StringTable.GetFormatName(5482);
            this.Load += ListBrowserForm_Load;
            this.ResumeLayout(false);
        }
    }
}

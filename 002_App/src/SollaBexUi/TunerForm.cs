/*
 * Collects a name, a column-by-row size and a placement choice in a small tool window, then passes
 * them to whoever subscribed to RowUpdate. Open seeds the size boxes and the remembered size,
 * lists known names from the NameMapper assist and shows the window; OK resolves the typed name
 * and raises RowUpdate with the chosen mode, group and kind. While an address ruler is attached,
 * the size boxes resize the PageNavigator's pages and the four step buttons move its address, and
 * each change redraws the ruler and, when set, ColumnSource. The three shape radios share lastRows
 * and lastCols, so switching back to the table shape restores the size entered before. The
 * placement radios refill cmbGroup from the TreeSynchronizer, either with its nodes or with ranked
 * suggestions.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Actions;
using App.Controls2;
using App.Drawing;
using App.Graphing.Data;
using App.Renaming;
using AssistHost;
using Charting;
using CheckBoxControls;
using ButtonImageDisplay;
using DocumentModel;
using FileBuffers;
using Items;
using Localization3;
using ParentRefs;
using PathSearch;
using RadioControls;
using Ranking;
using RepeatGradientButtons;

namespace SollaBexUi
{
    public partial class TunerForm : Form
    {
        /// <summary>
        /// Size saved by Open and by switching to the column or value shape; rdoTable restores both
        /// values, rdoColumn restores only the rows.
        /// </summary>
        private int lastRows;
        private int lastCols;
        private readonly AssistManager assist;
        private AddressRulerControl addressRuler;
        private PageNavigator navigator;
        private readonly TreeSynchronizer synchronizer;
        /// <summary>
        /// Ranked nodes from the last FillSuggestions call, in the same order as the cmbGroup items
        /// built from them.
        /// </summary>
        private DocumentNode[] suggestions;
        /// <summary>
        /// Index 0 holds the synchronizer itself and index i+1 its i-th node, matching cmbGroup
        /// where item 0 is the first string-table entry.
        /// </summary>
        private NodeCollection[] groups;
        private IContainer components = null;

        private Label lblName;
        private Label lblSize;
        private NumericUpDown numCols;
        private Label lblTimes;
        private NumericUpDown numRows;
        private Button btnOk;
        private Button btnCancel;
        private RadioButton rdoValue;
        private RadioButton rdoTable;
        private RadioButton rdoColumn;
        private Label lblShape;
        private Label lblKind;
        private Label lblGroup;
        private SelectableComboBox cmbKind;
        private CheckableRadioButton rdoKind;
        private CheckableRadioButton rdoSuggest;
        private CheckableRadioButton rdoGroup;
        private SelectableComboBox cmbGroup;
        private CustomCheckBox chkSolve;
        private GradientRepeatButton btnNextPage;
        private GradientRepeatButton btnForward;
        private GradientRepeatButton btnBack;
        private GradientRepeatButton btnPrevPage;
        private SelectableComboBox cmbName;
        private Button btnSwap;

        public event RowUpdateHandler RowUpdate;

        public BufferedFile ResultFilter { get; set; }

        public ChartBridge ColumnSource { get; set; }

        /// <summary>
        /// With no synchronizer, the suggest and kind radios and both combos stay disabled; with
        /// one, FillGroups fills cmbGroup and checks the group radio.
        /// </summary>
        public TunerForm(AssistManager assist, AddressRulerControl addressRuler = null, PageNavigator navigator = null, TreeSynchronizer synchronizer = null)
        {
            this.synchronizer = synchronizer;
            this.assist = assist;
            InitializeComponent();
            this.addressRuler = addressRuler;
            this.navigator = navigator;

            if (synchronizer != null) {
                rdoSuggest.Enabled = true;
                rdoKind.Enabled = true;
                cmbGroup.Enabled = true;
                cmbKind.Enabled = true;
                FillGroups(false);
            }
            else {
                rdoSuggest.Enabled = false;
                rdoKind.Enabled = false;
                cmbGroup.Enabled = false;
                cmbKind.Enabled = false;
            }
        }

        /// <summary>
        /// rows and cols must lie within the boxes' Minimum of 1 and default Maximum of 100, or the
        /// NumericUpDown assignment throws. Both are also saved as the remembered size, and
        /// ApplyShape then overrides them if a narrower shape is still checked: Open(8, 4) with the
        /// column shape checked leaves 1 column by 8 rows.
        /// </summary>
        public void Open(int rows, int cols)
        {
            numRows.Value = rows;
            numCols.Value = cols;
            lastRows = rows;
            lastCols = cols;

            // The whole name is selected so that typing replaces it at once.
            if (string.IsNullOrEmpty(cmbName.Text))
                cmbName.Text = StringTable.GetFormatName(42666);

            cmbName.SelectionStart = 0;
            cmbName.SelectionLength = cmbName.Text.Length;
            cmbName.Focus();
            ApplyShape();

            // The name list is rebuilt on every Open, after the text is set.
            cmbName.Items.Clear();
            cmbName.Items.AddRange(assist.GetAssist<NameMapper>().Store.GetNames().Cast<object>().ToArray());
            Show();
        }

        /// <summary>
        /// The column shape forces only the columns to 1, the value shape forces both, and the
        /// table shape keeps the values as they are.
        /// </summary>
        private void ApplyShape()
        {
            if (rdoColumn.Checked) {
                numCols.Value = 1;
                return;
            }

            if (rdoValue.Checked) {
                numCols.Value = 1;
                numRows.Value = 1;
            }
        }

        public void SetPathText(string text)
        {
            cmbName.Text = text;
        }

        private void TunerForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The form is hidden, not closed, so Open can show it again. ResetSelection drops the
        /// ruler and navigator, and only the constructor sets them, so afterwards the size boxes no
        /// longer redraw and the step buttons do nothing.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Hide();
            if (addressRuler != null)
                addressRuler.GetHandler().Reset();

            ResetSelection();
        }

        /// <summary>
        /// An empty name or no subscriber returns without hiding the form, so the user can correct
        /// the input.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (cmbName.Text.Length <= 0)
                return;

            string name = assist.GetAssist<NameMapper>().ResolveName(cmbName.Text);
            if (RowUpdate == null)
                return;

            // The mode follows the first checked radio in the order suggest, kind, then group.
            UpdateInfo info = default(UpdateInfo);
            if (rdoSuggest.Checked)
                info.Mode = ViewMode.Suggested;
            else if (rdoKind.Checked)
                info.Mode = ViewMode.Typed;
            else
                info.Mode = ViewMode.Group;

            info.GroupName = cmbGroup.Text;
            // In group mode item 0 is the entry that stands for the synchronizer itself, so a
            // fixed string-table name is sent instead of its shown text.
            if (rdoGroup.Checked && cmbGroup.SelectedIndex == 0)
                info.GroupName = StringTable.GetFormatName(42688);

            // The index is shifted by one: no selection (-1) gives 0 and the first item gives 1.
            info.Kind = (ItemKind)(cmbKind.SelectedIndex + 1);

            // The handler takes the columns before the rows.
            RowUpdate(name, (int)numCols.Value, (int)numRows.Value, info);
            Hide();
        }

        /// <summary>
        /// Removes every subscriber; OK then returns early and no longer hides the form.
        /// </summary>
        public void ClearUpdateTarget()
        {
            RowUpdate = null;
        }

        public void ResetSelection()
        {
            addressRuler = null;
            navigator = null;
        }

        /// <summary>
        /// Each shape handler acts only on the radio that became checked and unchecks the other
        /// two. The restored values raise ValueChanged, which resizes the navigator's pages.
        /// </summary>
        private void rdoTable_CheckedChanged(object sender, EventArgs e)
        {
            if (!rdoTable.Checked)
                return;

            rdoValue.Checked = false;
            rdoColumn.Checked = false;
            numCols.Enabled = true;
            numRows.Enabled = true;
            numCols.Value = lastCols;
            numRows.Value = lastRows;
        }

        /// <summary>
        /// The current columns are saved before they are forced to 1, so the table shape can
        /// restore them.
        /// </summary>
        private void rdoColumn_CheckedChanged(object sender, EventArgs e)
        {
            if (!rdoColumn.Checked)
                return;

            rdoValue.Checked = false;
            rdoTable.Checked = false;
            lastCols = (int)numCols.Value;
            numCols.Enabled = false;
            numCols.Value = 1;
            numRows.Value = lastRows;
            numRows.Enabled = true;
        }

        /// <summary>
        /// Both sizes are saved before being pinned to 1.
        /// </summary>
        private void rdoValue_CheckedChanged(object sender, EventArgs e)
        {
            if (!rdoValue.Checked)
                return;

            rdoColumn.Checked = false;
            rdoTable.Checked = false;
            lastCols = (int)numCols.Value;
            lastRows = (int)numRows.Value;
            numCols.Value = 1;
            numCols.Enabled = false;
            numRows.Value = 1;
            numRows.Enabled = false;
        }

        /// <summary>
        /// Columns drive the size of navigator.Page, while rows drive PendingPage.
        /// </summary>
        private void numCols_ValueChanged(object sender, EventArgs e)
        {
            if (addressRuler == null)
                return;

            if (navigator != null)
                navigator.Page.SetSize((int)numCols.Value);

            RefreshView();
        }

        /// <summary>
        /// Invalidate followed by Update repaints the ruler at once. Callers check first that
        /// addressRuler is not null.
        /// </summary>
        private void RefreshView()
        {
            addressRuler.Invalidate();
            addressRuler.Update();

            if (ColumnSource == null)
                return;

            ColumnSource.Render2(navigator);
        }

        private void numRows_ValueChanged(object sender, EventArgs e)
        {
            if (addressRuler == null)
                return;

            if (navigator != null)
                navigator.PendingPage.SetSize((int)numRows.Value);

            RefreshView();
        }

        /// <summary>
        /// One page step is the page size times the byte width of the format code, so 16 items of 4
        /// bytes move 64. The address is held at 0 at the low end.
        /// </summary>
        private void btnPrevPage_Click(object sender, EventArgs e)
        {
            if (navigator == null)
                return;

            int step = navigator.Page.Size * navigator.GetFormatCode().NumBytes;
            navigator.Address -= step;
            if (navigator.Address < 0)
                navigator.Address = 0;

            if (addressRuler != null)
                RefreshView();
        }

        /// <summary>
        /// Moves by a single item's byte width and is held at 0 like the page step.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            if (navigator == null)
                return;

            int step = navigator.GetFormatCode().NumBytes;
            navigator.Address -= step;
            if (navigator.Address < 0)
                navigator.Address = 0;

            if (addressRuler != null)
                RefreshView();
        }

        /// <summary>
        /// Moves up by a single item's byte width.
        /// </summary>
        private void btnForward_Click(object sender, EventArgs e)
        {
            if (navigator == null)
                return;

            int step = navigator.GetFormatCode().NumBytes;
            navigator.Address += step;

            if (addressRuler != null)
                RefreshView();
        }

        /// <summary>
        /// Moves up by one page width, computed as in btnPrevPage_Click.
        /// </summary>
        private void btnNextPage_Click(object sender, EventArgs e)
        {
            if (navigator == null)
                return;

            int step = navigator.Page.Size * navigator.GetFormatCode().NumBytes;
            navigator.Address += step;

            if (addressRuler != null)
                RefreshView();
        }

        /// <summary>
        /// Acts only when the box becomes checked and the navigator, ruler and ResultFilter are all
        /// present. A planned result replaces whichever page has size 1, checking PendingPage
        /// first; if neither has size 1, nothing is replaced but the view still redraws.
        /// </summary>
        private void chkSolve_CheckedChanged(object sender, EventArgs e)
        {
            if (navigator == null || addressRuler == null || ResultFilter == null)
                return;

            if (!chkSolve.Checked)
                return;

            var solver = new PathSolver();
            if (!solver.TryPlan(navigator, ResultFilter))
                return;

            if (navigator.PendingPage.Size == 1)
                navigator.Page = solver.GetResultList();
            else if (navigator.Page.Size == 1)
                navigator.PendingPage = solver.GetResultList();

            RefreshView();
        }

        private void rdoSuggest_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// With no synchronizer, or when the ranker returns no items, this falls back to the plain
        /// group list.
        /// </summary>
        private void FillSuggestions()
        {
            if (synchronizer == null) {
                FillGroups(false);
                return;
            }

            cmbGroup.Items.Clear();
            suggestions = assist.GetAssist<ItemRanker>().GetSortedItems(navigator, true).ToArray();

            if (suggestions == null || suggestions.Length == 0) {
                FillGroups(false);
                return;
            }

            foreach (DocumentNode node in suggestions) {
                string text;
                // Top-level nodes show their bare name; deeper ones are shown as the parent name,
                // a string-table separator and the node name.
                if (node.Parent is TreeSynchronizer)
                    text = node.Name;
                else
                    text = node.Parent.Name + StringTable.GetFormatName(42706) + node.Name;

                cmbGroup.Items.Add(text);
            }

            cmbGroup.SelectedIndex = 0;
            rdoSuggest.Checked = true;
            rdoKind.Checked = false;
            rdoGroup.Checked = false;
            cmbKind.Enabled = false;
        }

        /// <summary>
        /// The radio and cmbKind states are set even when there is no synchronizer, so the kind
        /// choice follows withKind either way.
        /// </summary>
        private void FillGroups(bool withKind = false)
        {
            rdoGroup.Checked = !withKind;
            rdoKind.Checked = withKind;
            rdoSuggest.Checked = false;
            cmbKind.Enabled = withKind;

            if (synchronizer == null)
                return;

            cmbGroup.Items.Clear();
            cmbGroup.Items.Add(StringTable.GetFormatName(42714));

            // The array is one longer than the node count to leave room for the synchronizer entry
            // at index 0.
            groups = new NodeCollection[synchronizer.ItemCount() + 1];
            groups[0] = synchronizer;
            for (int i = 0; i < synchronizer.ItemCount(); i++) {
                cmbGroup.Items.Add(synchronizer.GetNodeAt(i).Name);
                groups[i + 1] = synchronizer.GetNodeAt(i);
            }

            cmbGroup.Enabled = true;
            cmbGroup.SelectedIndex = 0;
        }

        private void rdoGroup_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void rdoGroup_Click(object sender, EventArgs e)
        {
            FillGroups(false);
        }

        private void rdoSuggest_Click(object sender, EventArgs e)
        {
            FillSuggestions();
        }

        /// <summary>
        /// Selecting the first kind means OK sends kind 1 unless the user picks another.
        /// </summary>
        private void rdoKind_Click(object sender, EventArgs e)
        {
            FillGroups(true);
            cmbKind.SelectedIndex = 0;
        }

        /// <summary>
        /// Copies a suggestion into the name box, but only in suggest mode. When the text contains
        /// the string-table marker, it is split and the second non-empty piece is used, so the
        /// split must yield at least two pieces.
        /// </summary>
        private void cmbGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!rdoSuggest.Checked)
                return;

            string text;
            if (cmbGroup.Text.Contains(StringTable.GetFormatName(42746)))
                text = cmbGroup.Text.Split(new string[] { StringTable.GetFormatName(42754) }, StringSplitOptions.RemoveEmptyEntries)[1];
            else
                text = cmbGroup.Text;

            cmbName.Text = text;
        }

        /// <summary>
        /// Each assignment raises its own ValueChanged, so an attached navigator is resized once
        /// for columns and once for rows.
        /// </summary>
        private void btnSwap_Click(object sender, EventArgs e)
        {
            decimal cols = numCols.Value;
            decimal rows = numRows.Value;
            numCols.Value = rows;
            numRows.Value = cols;
        }

        /// <summary>
        /// Disposes the designer component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Value and CheckedChanged handlers are attached after the designer sets initial values,
        /// so those values do not trigger them. btnOk and btnCancel become the form's Accept and
        /// Cancel buttons, which Enter and Escape activate.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblName = new System.Windows.Forms.Label();
            this.lblSize = new System.Windows.Forms.Label();
            this.numCols = new System.Windows.Forms.NumericUpDown();
            this.lblTimes = new System.Windows.Forms.Label();
            this.numRows = new System.Windows.Forms.NumericUpDown();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.rdoValue = new System.Windows.Forms.RadioButton();
            this.rdoTable = new System.Windows.Forms.RadioButton();
            this.rdoColumn = new System.Windows.Forms.RadioButton();
            this.lblShape = new System.Windows.Forms.Label();
            this.lblKind = new System.Windows.Forms.Label();
            this.lblGroup = new System.Windows.Forms.Label();
            this.cmbKind = new App.Controls2.SelectableComboBox();
            this.rdoKind = new RadioControls.CheckableRadioButton();
            this.rdoSuggest = new RadioControls.CheckableRadioButton();
            this.rdoGroup = new RadioControls.CheckableRadioButton();
            this.cmbGroup = new App.Controls2.SelectableComboBox();
            this.chkSolve = new CheckBoxControls.CustomCheckBox();
            this.btnNextPage = new RepeatGradientButtons.GradientRepeatButton();
            this.btnForward = new RepeatGradientButtons.GradientRepeatButton();
            this.btnBack = new RepeatGradientButtons.GradientRepeatButton();
            this.btnPrevPage = new RepeatGradientButtons.GradientRepeatButton();
            this.cmbName = new App.Controls2.SelectableComboBox();
            this.btnSwap = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numCols)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRows)).BeginInit();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(11, 9);
            this.lblName.Name = StringTable.GetFormatName(42762);
            this.lblName.Size = new System.Drawing.Size(61, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = StringTable.GetFormatName(42778);
            // 
            // lblSize
            // 
            this.lblSize.AutoSize = true;
            this.lblSize.Location = new System.Drawing.Point(11, 65);
            this.lblSize.Name = StringTable.GetFormatName(42800);
            this.lblSize.Size = new System.Drawing.Size(53, 13);
            this.lblSize.TabIndex = 2;
            this.lblSize.Text = StringTable.GetFormatName(42816);
            // 
            // numCols
            // 
            this.numCols.BackColor = System.Drawing.Color.Silver;
            this.numCols.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numCols.Location = new System.Drawing.Point(70, 63);
            this.numCols.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numCols.Name = StringTable.GetFormatName(42838);
            this.numCols.Size = new System.Drawing.Size(45, 21);
            this.numCols.TabIndex = 3;
            this.numCols.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numCols.ValueChanged += new System.EventHandler(this.numCols_ValueChanged);
            // 
            // lblTimes
            // 
            this.lblTimes.AutoSize = true;
            this.lblTimes.Location = new System.Drawing.Point(121, 65);
            this.lblTimes.Name = StringTable.GetFormatName(42862);
            this.lblTimes.Size = new System.Drawing.Size(13, 13);
            this.lblTimes.TabIndex = 4;
            this.lblTimes.Text = StringTable.GetFormatName(42878);
            // 
            // numRows
            // 
            this.numRows.BackColor = System.Drawing.Color.Silver;
            this.numRows.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numRows.Location = new System.Drawing.Point(140, 63);
            this.numRows.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numRows.Name = StringTable.GetFormatName(42884);
            this.numRows.Size = new System.Drawing.Size(45, 21);
            this.numRows.TabIndex = 5;
            this.numRows.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numRows.ValueChanged += new System.EventHandler(this.numRows_ValueChanged);
            // 
            // btnOk
            // 
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnOk.Location = new System.Drawing.Point(229, 170);
            this.btnOk.Name = StringTable.GetFormatName(42902);
            this.btnOk.Size = new System.Drawing.Size(37, 23);
            this.btnOk.TabIndex = 6;
            this.btnOk.Text = StringTable.GetFormatName(42920);
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnCancel.Location = new System.Drawing.Point(272, 170);
            this.btnCancel.Name = StringTable.GetFormatName(42928);
            this.btnCancel.Size = new System.Drawing.Size(65, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = StringTable.GetFormatName(42946);
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // rdoValue
            // 
            this.rdoValue.AutoSize = true;
            this.rdoValue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdoValue.Location = new System.Drawing.Point(79, 34);
            this.rdoValue.Name = StringTable.GetFormatName(42962);
            this.rdoValue.Size = new System.Drawing.Size(50, 17);
            this.rdoValue.TabIndex = 8;
            this.rdoValue.Text = StringTable.GetFormatName(42982);
            this.rdoValue.UseVisualStyleBackColor = true;
            this.rdoValue.CheckedChanged += new System.EventHandler(this.rdoValue_CheckedChanged);
            // 
            // rdoTable
            // 
            this.rdoTable.AutoSize = true;
            this.rdoTable.Checked = true;
            this.rdoTable.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdoTable.Location = new System.Drawing.Point(260, 33);
            this.rdoTable.Name = StringTable.GetFormatName(42996);
            this.rdoTable.Size = new System.Drawing.Size(82, 17);
            this.rdoTable.TabIndex = 9;
            this.rdoTable.TabStop = true;
            this.rdoTable.Text = StringTable.GetFormatName(43020);
            this.rdoTable.UseVisualStyleBackColor = true;
            this.rdoTable.CheckedChanged += new System.EventHandler(this.rdoTable_CheckedChanged);
            // 
            // rdoColumn
            // 
            this.rdoColumn.AutoSize = true;
            this.rdoColumn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdoColumn.Location = new System.Drawing.Point(154, 33);
            this.rdoColumn.Name = StringTable.GetFormatName(43046);
            this.rdoColumn.Size = new System.Drawing.Size(74, 17);
            this.rdoColumn.TabIndex = 10;
            this.rdoColumn.Text = StringTable.GetFormatName(43066);
            this.rdoColumn.UseVisualStyleBackColor = true;
            this.rdoColumn.CheckedChanged += new System.EventHandler(this.rdoColumn_CheckedChanged);
            // 
            // lblShape
            // 
            this.lblShape.AutoSize = true;
            this.lblShape.Location = new System.Drawing.Point(11, 36);
            this.lblShape.Name = StringTable.GetFormatName(43088);
            this.lblShape.Size = new System.Drawing.Size(58, 13);
            this.lblShape.TabIndex = 11;
            this.lblShape.Text = StringTable.GetFormatName(43104);
            // 
            // lblKind
            // 
            this.lblKind.AutoSize = true;
            this.lblKind.Location = new System.Drawing.Point(12, 119);
            this.lblKind.Name = StringTable.GetFormatName(43126);
            this.lblKind.Size = new System.Drawing.Size(98, 13);
            this.lblKind.TabIndex = 54;
            this.lblKind.Text = StringTable.GetFormatName(43144);
            // 
            // lblGroup
            // 
            this.lblGroup.AutoSize = true;
            this.lblGroup.Location = new System.Drawing.Point(11, 146);
            this.lblGroup.Name = StringTable.GetFormatName(43186);
            this.lblGroup.Size = new System.Drawing.Size(76, 13);
            this.lblGroup.TabIndex = 48;
            this.lblGroup.Text = StringTable.GetFormatName(43202);
            // 
            // cmbKind
            // 
            this.cmbKind.BackColor = System.Drawing.Color.Silver;
            this.cmbKind.Enabled = false;
            this.cmbKind.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbKind.FormattingEnabled = true;
            this.cmbKind.Items.AddRange(new object[] {
                StringTable.GetFormatName(43234),
                StringTable.GetFormatName(43258),
                StringTable.GetFormatName(43282) });
            this.cmbKind.Location = new System.Drawing.Point(121, 116);
            this.cmbKind.Name = StringTable.GetFormatName(43300);
            this.cmbKind.Size = new System.Drawing.Size(216, 21);
            this.cmbKind.TabIndex = 53;
            // 
            // rdoKind
            // 
            this.rdoKind.AutoSize = true;
            this.rdoKind.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdoKind.ForeColor = System.Drawing.Color.FromArgb(192, 255, 192);
            this.rdoKind.Location = new System.Drawing.Point(249, 91);
            this.rdoKind.Name = StringTable.GetFormatName(43328);
            this.rdoKind.Size = new System.Drawing.Size(88, 17);
            this.rdoKind.TabIndex = 52;
            this.rdoKind.Text = StringTable.GetFormatName(43354);
            this.rdoKind.UseVisualStyleBackColor = true;
            this.rdoKind.Click += new System.EventHandler(this.rdoKind_Click);
            // 
            // rdoSuggest
            // 
            this.rdoSuggest.AutoSize = true;
            this.rdoSuggest.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdoSuggest.ForeColor = System.Drawing.Color.FromArgb(192, 255, 192);
            this.rdoSuggest.Location = new System.Drawing.Point(176, 91);
            this.rdoSuggest.Name = StringTable.GetFormatName(43382);
            this.rdoSuggest.Size = new System.Drawing.Size(67, 17);
            this.rdoSuggest.TabIndex = 51;
            this.rdoSuggest.Text = StringTable.GetFormatName(43410);
            this.rdoSuggest.UseVisualStyleBackColor = true;
            this.rdoSuggest.CheckedChanged += new System.EventHandler(this.rdoSuggest_CheckedChanged);
            this.rdoSuggest.Click += new System.EventHandler(this.rdoSuggest_Click);
            // 
            // rdoGroup
            // 
            this.rdoGroup.AutoSize = true;
            this.rdoGroup.Checked = true;
            this.rdoGroup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdoGroup.ForeColor = System.Drawing.Color.FromArgb(192, 255, 192);
            this.rdoGroup.Location = new System.Drawing.Point(95, 91);
            this.rdoGroup.Name = StringTable.GetFormatName(43430);
            this.rdoGroup.Size = new System.Drawing.Size(75, 17);
            this.rdoGroup.TabIndex = 50;
            this.rdoGroup.TabStop = true;
            this.rdoGroup.Text = StringTable.GetFormatName(43458);
            this.rdoGroup.UseVisualStyleBackColor = true;
            this.rdoGroup.CheckedChanged += new System.EventHandler(this.rdoGroup_CheckedChanged);
            this.rdoGroup.Click += new System.EventHandler(this.rdoGroup_Click);
            // 
            // cmbGroup
            // 
            this.cmbGroup.BackColor = System.Drawing.Color.Silver;
            this.cmbGroup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbGroup.FormattingEnabled = true;
            this.cmbGroup.Location = new System.Drawing.Point(121, 143);
            this.cmbGroup.Name = StringTable.GetFormatName(43482);
            this.cmbGroup.Size = new System.Drawing.Size(216, 21);
            this.cmbGroup.TabIndex = 49;
            this.cmbGroup.SelectedIndexChanged += new System.EventHandler(this.cmbGroup_SelectedIndexChanged);
            // 
            // chkSolve
            // 
            this.chkSolve.AutoSize = true;
            this.chkSolve.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkSolve.ForeColor = System.Drawing.Color.FromArgb(192, 255, 192);
            this.chkSolve.Location = new System.Drawing.Point(14, 173);
            this.chkSolve.Name = StringTable.GetFormatName(43504);
            this.chkSolve.Size = new System.Drawing.Size(175, 17);
            this.chkSolve.TabIndex = 47;
            this.chkSolve.Text = StringTable.GetFormatName(43534);
            this.chkSolve.UseVisualStyleBackColor = true;
            this.chkSolve.CheckedChanged += new System.EventHandler(this.chkSolve_CheckedChanged);
            // 
            // btnNextPage
            // 
            this.btnNextPage.Checked = false;
            this.btnNextPage.SetSuspended(false);
            this.btnNextPage.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnNextPage.GradientBeginColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btnNextPage.PressedGradientBeginColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btnNextPage.PressedGradientEndColor = System.Drawing.Color.Brown;
            this.btnNextPage.GradientEndColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btnNextPage.FocusGradientBeginColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btnNextPage.FocusGradientEndColor = System.Drawing.Color.DarkOrange;
            this.btnNextPage.RepeatOnHold = true;
            this.btnNextPage.RepeatInterval = 200;
            this.btnNextPage.Image = global::SollaBex.Properties.Resources.nextdiff;
            this.btnNextPage.Location = new System.Drawing.Point(310, 56);
            this.btnNextPage.Name = StringTable.GetFormatName(43602);
            this.btnNextPage.Size = new System.Drawing.Size(32, 31);
            this.btnNextPage.TabIndex = 46;
            this.btnNextPage.SetImageAlignment(DisplayMode2.Default);
            this.btnNextPage.SetTag(null);
            this.btnNextPage.UseVisualStyleBackColor = true;
            this.btnNextPage.Click += new System.EventHandler(this.btnNextPage_Click);
            // 
            // btnForward
            // 
            this.btnForward.Checked = false;
            this.btnForward.SetSuspended(false);
            this.btnForward.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnForward.GradientBeginColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btnForward.PressedGradientBeginColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btnForward.PressedGradientEndColor = System.Drawing.Color.Brown;
            this.btnForward.GradientEndColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btnForward.FocusGradientBeginColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btnForward.FocusGradientEndColor = System.Drawing.Color.DarkOrange;
            this.btnForward.RepeatOnHold = true;
            this.btnForward.RepeatInterval = 200;
            this.btnForward.Image = global::SollaBex.Properties.Resources.Green_Forward;
            this.btnForward.Location = new System.Drawing.Point(272, 56);
            this.btnForward.Name = StringTable.GetFormatName(43632);
            this.btnForward.Size = new System.Drawing.Size(32, 31);
            this.btnForward.TabIndex = 45;
            this.btnForward.SetImageAlignment(DisplayMode2.Default);
            this.btnForward.SetTag(null);
            this.btnForward.UseVisualStyleBackColor = true;
            this.btnForward.Click += new System.EventHandler(this.btnForward_Click);
            // 
            // btnBack
            // 
            this.btnBack.Checked = false;
            this.btnBack.SetSuspended(false);
            this.btnBack.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnBack.GradientBeginColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btnBack.PressedGradientBeginColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btnBack.PressedGradientEndColor = System.Drawing.Color.Brown;
            this.btnBack.GradientEndColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btnBack.FocusGradientBeginColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btnBack.FocusGradientEndColor = System.Drawing.Color.DarkOrange;
            this.btnBack.RepeatOnHold = true;
            this.btnBack.RepeatInterval = 200;
            this.btnBack.Image = global::SollaBex.Properties.Resources.Green_Back;
            this.btnBack.Location = new System.Drawing.Point(234, 56);
            this.btnBack.Name = StringTable.GetFormatName(43662);
            this.btnBack.Size = new System.Drawing.Size(32, 31);
            this.btnBack.TabIndex = 44;
            this.btnBack.SetImageAlignment(DisplayMode2.Default);
            this.btnBack.SetTag(null);
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnPrevPage
            // 
            this.btnPrevPage.Checked = false;
            this.btnPrevPage.SetSuspended(false);
            this.btnPrevPage.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnPrevPage.GradientBeginColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btnPrevPage.PressedGradientBeginColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btnPrevPage.PressedGradientEndColor = System.Drawing.Color.Brown;
            this.btnPrevPage.GradientEndColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btnPrevPage.FocusGradientBeginColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.btnPrevPage.FocusGradientEndColor = System.Drawing.Color.DarkOrange;
            this.btnPrevPage.RepeatOnHold = true;
            this.btnPrevPage.RepeatInterval = 200;
            this.btnPrevPage.Image = global::SollaBex.Properties.Resources.prevdiff;
            this.btnPrevPage.Location = new System.Drawing.Point(196, 57);
            this.btnPrevPage.Name = StringTable.GetFormatName(43686);
            this.btnPrevPage.Size = new System.Drawing.Size(32, 31);
            this.btnPrevPage.TabIndex = 43;
            this.btnPrevPage.SetImageAlignment(DisplayMode2.Default);
            this.btnPrevPage.SetTag(null);
            this.btnPrevPage.UseVisualStyleBackColor = true;
            this.btnPrevPage.Click += new System.EventHandler(this.btnPrevPage_Click);
            // 
            // cmbName
            // 
            this.cmbName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cmbName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbName.BackColor = System.Drawing.Color.Silver;
            this.cmbName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbName.ForeColor = System.Drawing.Color.Maroon;
            this.cmbName.FormattingEnabled = true;
            this.cmbName.Location = new System.Drawing.Point(79, 6);
            this.cmbName.Name = StringTable.GetFormatName(43710);
            this.cmbName.Size = new System.Drawing.Size(263, 21);
            this.cmbName.TabIndex = 42;
            // 
            // btnSwap
            // 
            this.btnSwap.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnSwap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSwap.ForeColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.btnSwap.Location = new System.Drawing.Point(12, 90);
            this.btnSwap.Name = StringTable.GetFormatName(43734);
            this.btnSwap.Size = new System.Drawing.Size(73, 22);
            this.btnSwap.TabIndex = 55;
            this.btnSwap.Text = StringTable.GetFormatName(43762);
            this.btnSwap.UseVisualStyleBackColor = true;
            this.btnSwap.Click += new System.EventHandler(this.btnSwap_Click);
            // 
            // TunerForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(354, 202);
            this.Controls.Add(this.btnSwap);
            this.Controls.Add(this.lblKind);
            this.Controls.Add(this.cmbKind);
            this.Controls.Add(this.rdoKind);
            this.Controls.Add(this.rdoSuggest);
            this.Controls.Add(this.rdoGroup);
            this.Controls.Add(this.cmbGroup);
            this.Controls.Add(this.lblGroup);
            this.Controls.Add(this.chkSolve);
            this.Controls.Add(this.btnNextPage);
            this.Controls.Add(this.btnForward);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnPrevPage);
            this.Controls.Add(this.cmbName);
            this.Controls.Add(this.lblShape);
            this.Controls.Add(this.rdoColumn);
            this.Controls.Add(this.rdoTable);
            this.Controls.Add(this.rdoValue);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.numRows);
            this.Controls.Add(this.lblTimes);
            this.Controls.Add(this.numCols);
            this.Controls.Add(this.lblSize);
            this.Controls.Add(this.lblName);
            this.Font = new System.Drawing.Font(StringTable.GetFormatName(43786), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringTable.GetFormatName(43802);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringTable.GetFormatName(43842);
            this.TopMost = true;
            this.Load += new System.EventHandler(this.TunerForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numCols)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRows)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Placement choice passed with RowUpdate; Reference returns the same text as GroupName.
        /// </summary>
        public struct UpdateInfo
        {
            public ViewMode Mode;
            public string GroupName;
            public ItemKind Kind;

            /// <summary>
            /// The folder or group the map goes to, as the tree reads it.
            /// </summary>
            public string Reference => GroupName;
        }

        /// <summary>
        /// Receives the resolved name, then columns, then rows, then the placement choice.
        /// </summary>
        public delegate void RowUpdateHandler(string name, int cols, int rows, UpdateInfo info);
    }
}

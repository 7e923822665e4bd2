namespace SettingsDialog
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using App.Renaming;
    using AssistHost;
    using Localization3;

    /// <summary>
    /// The map tree's size dialog for a new map: a name (offered from the assists' autocomplete
    /// list and made unique by the renaming assist) and its column and row counts. OK hands them
    /// to GridSizeChanged and hides the dialog, so one instance serves again; Cancel only hides
    /// it. Its captions are those of the same fields of SollaBexUi.TunerForm.
    /// </summary>
    public class SettingsForm : Form
    {
        /// <summary>
        /// cols and rows are each within 1..1000.
        /// </summary>
        public delegate void GridSizeHandler(string name, int cols, int rows);

        public event GridSizeHandler GridSizeChanged;

        private readonly AssistManager assist;
        private readonly IContainer components = null;
        private Label nameLabel;
        private ComboBox nameBox;
        private Label sizeLabel;
        private NumericUpDown colsBox;
        private Label timesLabel;
        private NumericUpDown rowsBox;
        private Button okButton;
        private Button cancelButton;

        public SettingsForm(AssistManager assist, string title = null, string name = null)
        {
            this.assist = assist;
            InitializeComponent();
            if (title != null)
                Text = title;
            if (name != null)
                nameBox.Text = name;
        }

        /// <summary>
        /// Drops every GridSizeChanged subscriber.
        /// </summary>
        public void ClearPending()
        {
            // Subscribers stay attached across OK clicks and showings until dropped here.
            GridSizeChanged = null;
        }

        /// <summary>
        /// This sets the name field, not the window caption.
        /// </summary>
        public void SetTitle(string name)
        {
            nameBox.Text = name;
        }

        /// <summary>
        /// Shows the dialog on the given counts, the name selected and the name list refilled.
        /// </summary>
        public void SetGridSize(int cols, int rows)
        {
            // NumericUpDown.Value throws outside Minimum..Maximum, so the counts are clamped to
            // 1..1000. For example, 0 becomes 1 and 5000 becomes 1000.
            colsBox.Value = Math.Max(colsBox.Minimum, Math.Min(colsBox.Maximum, cols));
            rowsBox.Value = Math.Max(rowsBox.Minimum, Math.Min(rowsBox.Maximum, rows));
            nameBox.Items.Clear();
            nameBox.Items.AddRange(assist.GetAssist<NameMapper>().Store.GetNames().Cast<object>().ToArray());
            // The dialog is shown before the text is selected and focused, because Focus has no
            // effect on a hidden control.
            Show();
            nameBox.SelectionStart = 0;
            nameBox.SelectionLength = nameBox.Text.Length;
            nameBox.Focus();
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            // An empty name is ignored and the dialog stays open.
            if (nameBox.Text.Length <= 0)
                return;

            // Subscribers get the name returned by the renaming assist, not the typed text.
            string name = assist.GetAssist<NameMapper>().ResolveName(nameBox.Text);
            Hide();
            GridSizeChanged?.Invoke(name, (int)colsBox.Value, (int)rowsBox.Value);
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            Hide();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            nameLabel = new Label();
            nameBox = new ComboBox();
            sizeLabel = new Label();
            colsBox = new NumericUpDown();
            timesLabel = new Label();
            rowsBox = new NumericUpDown();
            okButton = new Button();
            cancelButton = new Button();
            ((ISupportInitialize)colsBox).BeginInit();
            ((ISupportInitialize)rowsBox).BeginInit();
            SuspendLayout();

            nameLabel.AutoSize = true;
            nameLabel.Location = new Point(11, 9);
            nameLabel.Text = StringTable.GetFormatName(42778);

            nameBox.AutoCompleteMode = AutoCompleteMode.Suggest;
            nameBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            nameBox.BackColor = Color.Silver;
            nameBox.FlatStyle = FlatStyle.Flat;
            nameBox.ForeColor = Color.Maroon;
            nameBox.Location = new Point(79, 6);
            nameBox.Size = new Size(258, 21);
            nameBox.TabIndex = 0;

            sizeLabel.AutoSize = true;
            sizeLabel.Location = new Point(11, 40);
            sizeLabel.Text = StringTable.GetFormatName(42816);

            colsBox.BackColor = Color.Silver;
            colsBox.BorderStyle = BorderStyle.FixedSingle;
            colsBox.Location = new Point(79, 38);
            colsBox.Minimum = 1;
            colsBox.Maximum = 1000;
            colsBox.Size = new Size(45, 21);
            colsBox.TabIndex = 1;

            timesLabel.AutoSize = true;
            timesLabel.Location = new Point(130, 40);
            timesLabel.Text = StringTable.GetFormatName(42878);

            rowsBox.BackColor = Color.Silver;
            rowsBox.BorderStyle = BorderStyle.FixedSingle;
            rowsBox.Location = new Point(192, 38);
            rowsBox.Minimum = 1;
            rowsBox.Maximum = 1000;
            rowsBox.Size = new Size(45, 21);
            rowsBox.TabIndex = 2;

            okButton.FlatStyle = FlatStyle.Flat;
            okButton.ForeColor = Color.FromArgb(224, 224, 224);
            okButton.Location = new Point(191, 70);
            okButton.Size = new Size(75, 23);
            okButton.TabIndex = 3;
            okButton.Text = StringTable.GetFormatName(42920);
            okButton.Click += OnOkClick;

            cancelButton.FlatStyle = FlatStyle.Flat;
            cancelButton.ForeColor = Color.FromArgb(224, 224, 224);
            cancelButton.Location = new Point(272, 70);
            cancelButton.Size = new Size(65, 23);
            cancelButton.TabIndex = 4;
            cancelButton.Text = StringTable.GetFormatName(42946);
            cancelButton.Click += OnCancelClick;

            AcceptButton = okButton;
            CancelButton = cancelButton;
            BackColor = Color.FromArgb(64, 64, 64);
            ForeColor = Color.FromArgb(224, 224, 224);
            ClientSize = new Size(349, 105);
            Controls.AddRange(new Control[] { nameLabel, nameBox, sizeLabel, colsBox, timesLabel, rowsBox, okButton, cancelButton });
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ((ISupportInitialize)colsBox).EndInit();
            ((ISupportInitialize)rowsBox).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;

namespace TextInputDialogs
{
    public partial class InputDialog : Form
    {
        private object source;
        private static InputDialog instance;
        private System.ComponentModel.IContainer components;
        private Label inputLabel;
        private TextBoxControls.CustomTextBox inputTextBox;
        private Label codeLabel;
        private TextBoxControls.CustomTextBox codeTextBox;
        private CheckBoxControls.CustomCheckBox optionCheckBox;
        private GradientPanels.GradientPanel panel;
        private RepeatGradientButtons.GradientRepeatButton okButton;
        private RepeatGradientButtons.GradientRepeatButton cancelButton;

        /// <summary>
        ///     Shows the input dialog and returns the result
        /// </summary>
        public static DialogResult ShowInputDialog(object input, object text, out string inputBoxResult, out string inputBoxCName, out bool checkBoxChecked)
        {
            if (instance == null || instance.IsDisposed)
            {
                instance = new InputDialog();
            }

            instance.source = input;
            instance.inputTextBox.Text = (string)text;
            instance.inputTextBox.Focus();
            instance.optionCheckBox.Enabled = true;
            DialogResult result = instance.ShowDialog();

            inputBoxResult = instance.inputTextBox.Text;
            inputBoxCName = instance.codeTextBox.Text;
            checkBoxChecked = instance.optionCheckBox.Checked;
            return result;
        }

        /// <summary>
        ///     Shows the input dialog and returns the result and input
        /// </summary>
        public static DialogResult ShowSimpleInputDialog(object input, object text, out string inputBoxResult, out string inputBoxCName)
        {
            if (instance == null || instance.IsDisposed)
            {
                instance = new InputDialog();
            }

            instance.source = input;
            instance.inputTextBox.Text = (string)text;
            instance.inputTextBox.Focus();
            instance.optionCheckBox.Enabled = false;
            DialogResult result = instance.ShowDialog();

            inputBoxResult = instance.inputTextBox.Text;
            inputBoxCName = instance.codeTextBox.Text;
            return result;
        }

        public InputDialog()
        {
            components = null;
            PrepareForm(this);
            InitializeComponent();
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void OnInputKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        private void OnCodeKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && e.Control)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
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
            inputLabel = new Label();
            inputTextBox = new TextBoxControls.CustomTextBox();
            codeLabel = new Label();
            codeTextBox = new TextBoxControls.CustomTextBox();
            optionCheckBox = new CheckBoxControls.CustomCheckBox();
            panel = new GradientPanels.GradientPanel();
            okButton = new RepeatGradientButtons.GradientRepeatButton();
            cancelButton = new RepeatGradientButtons.GradientRepeatButton();
            panel.SuspendLayout();
            SuspendLayout();

            inputLabel.AutoSize = true;
            inputLabel.Location = new Point(3, 11);
            inputLabel.Name = "direction";
            inputLabel.Size = new Size(75, 13);
            inputLabel.TabIndex = 0;
            inputLabel.Text = "Enter password:";

            inputTextBox.BackColor = Color.Silver;
            inputTextBox.BorderStyle = BorderStyle.FixedSingle;
            inputTextBox.ForeColor = Color.Black;
            inputTextBox.Location = new Point(83, 8);
            inputTextBox.Name = "inputTextBox";
            inputTextBox.Size = new Size(222, 21);
            inputTextBox.TabIndex = 1;
            inputTextBox.KeyDown += new KeyEventHandler(OnInputKeyDown);

            codeLabel.AutoSize = true;
            codeLabel.Location = new Point(3, 35);
            codeLabel.Name = "codeLabel";
            codeLabel.Size = new Size(64, 13);
            codeLabel.TabIndex = 2;
            codeLabel.Text = "Enter code:";

            codeTextBox.BackColor = Color.Silver;
            codeTextBox.BorderStyle = BorderStyle.FixedSingle;
            codeTextBox.ForeColor = Color.Black;
            codeTextBox.Location = new Point(6, 51);
            codeTextBox.Multiline = true;
            codeTextBox.Name = "codeTextBox";
            codeTextBox.ScrollBars = ScrollBars.Vertical;
            codeTextBox.Size = new Size(299, 148);
            codeTextBox.TabIndex = 3;
            codeTextBox.KeyDown += new KeyEventHandler(OnCodeKeyDown);

            optionCheckBox.AutoSize = true;
            optionCheckBox.Checked = true;
            optionCheckBox.CheckState = CheckState.Checked;
            optionCheckBox.FlatAppearance.BorderColor = Color.Silver;
            optionCheckBox.FlatAppearance.CheckedBackColor = Color.FromArgb(64, 64, 64);
            optionCheckBox.FlatStyle = FlatStyle.Flat;
            optionCheckBox.ForeColor = Color.White;
            optionCheckBox.Location = new Point(6, 205);
            optionCheckBox.Name = "optionCheckBox";
            optionCheckBox.Size = new Size(115, 17);
            optionCheckBox.TabIndex = 4;
            optionCheckBox.Text = "as character (1.0)";
            optionCheckBox.UseVisualStyleBackColor = true;

            panel.BorderColor = Color.Silver;
            panel.Controls.Add(optionCheckBox);
            panel.Controls.Add(codeTextBox);
            panel.Controls.Add(inputLabel);
            panel.Controls.Add(codeLabel);
            panel.Controls.Add(inputTextBox);
            panel.BottomText = null;
            panel.Font = new Font(Localization3.StringTable.GetFormatName(36100), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            panel.ForeColor = Color.FromArgb(224, 224, 224);
            panel.GradientUpperColor = Color.FromArgb(64, 64, 64);
            panel.GradientBottomColor = Color.FromArgb(64, 64, 64);
            panel.Location = new Point(12, 12);
            panel.Name = "panel";
            panel.Size = new Size(314, 229);
            panel.TabIndex = 6;

            okButton.Checked = false;
            okButton.SetSuspended(false);
            okButton.DialogResult = DialogResult.Cancel;
            okButton.FlatAppearance.BorderColor = Color.FromArgb(224, 224, 224);
            okButton.Font = new Font("Segoe UI", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)204);
            okButton.ForeColor = Color.FromArgb(224, 224, 224);
            okButton.GradientBeginColor = Color.FromArgb(64, 64, 64);
            okButton.PressedGradientBeginColor = Color.FromArgb(64, 64, 64);
            okButton.PressedGradientEndColor = Color.Brown;
            okButton.GradientEndColor = Color.FromArgb(64, 64, 64);
            okButton.FocusGradientBeginColor = Color.FromArgb(64, 64, 64);
            okButton.FocusGradientEndColor = Color.DarkOrange;
            okButton.RepeatOnHold = false;
            okButton.RepeatInterval = 100;
            okButton.Location = new Point(12, 247);
            okButton.Name = "okButton";
            okButton.Size = new Size(75, 23);
            okButton.TabIndex = 11;
            okButton.Text = "OK";
            okButton.SetImageAlignment(ButtonImageDisplay.DisplayMode2.None);
            okButton.UseVisualStyleBackColor = true;
            BindClick(okButton, new EventHandler(OnOkClick));

            cancelButton.Checked = false;
            cancelButton.SetSuspended(false);
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.FlatAppearance.BorderColor = Color.FromArgb(224, 224, 224);
            cancelButton.Font = new Font("Segoe UI", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)204);
            cancelButton.ForeColor = Color.FromArgb(224, 224, 224);
            cancelButton.GradientBeginColor = Color.FromArgb(64, 64, 64);
            cancelButton.PressedGradientBeginColor = Color.FromArgb(64, 64, 64);
            cancelButton.PressedGradientEndColor = Color.Brown;
            cancelButton.GradientEndColor = Color.FromArgb(64, 64, 64);
            cancelButton.FocusGradientBeginColor = Color.FromArgb(64, 64, 64);
            cancelButton.FocusGradientEndColor = Color.DarkOrange;
            cancelButton.RepeatOnHold = false;
            cancelButton.RepeatInterval = 100;
            cancelButton.Location = new Point(251, 247);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(75, 23);
            cancelButton.TabIndex = 12;
            cancelButton.Text = "Cancel";
            cancelButton.SetImageAlignment(ButtonImageDisplay.DisplayMode2.None);
            cancelButton.UseVisualStyleBackColor = true;
            BindClick(cancelButton, new EventHandler(OnCancelClick));

            AcceptButton = okButton;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(64, 64, 64);
            CancelButton = cancelButton;
            ClientSize = new Size(333, 285);
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(panel);
            Font = new Font("Segoe UI", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "testInputBox";
            StartPosition = FormStartPosition.CenterScreen;
            Text = Localization3.StringTable.GetFormatName(36284);
            BindLoad(this, new EventHandler(OnFormLoad));
            panel.ResumeLayout(false);
            panel.PerformLayout();
            ResumeLayout(false);
        }
        internal static void PrepareForm(object a) { }
        internal static void BindClick(object a, object b) => ((Control)a).Click += (EventHandler)b;
        internal static void BindLoad(object a, object b) => ((Form)a).Load += (EventHandler)b;
    }
}

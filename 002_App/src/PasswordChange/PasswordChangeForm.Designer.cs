using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Localization3;
using SollaBex.HttpApi.User;
using RepeatGradientButtons;
using TextBoxControls;
using ProjectApi;
using ButtonImageDisplay;

namespace PasswordChange
{
	public partial class PasswordChangeForm : Form
	{
		public PasswordChangeForm(ProjectGateway a)
		{
			this.gateway = a;
			this.InitializeComponent();
		}

		private void MainPanelPaint(object sender, PaintEventArgs e)
		{
		}

		private void ValidateConfirmation()
		{
			if (this.newPasswordTextBox.Text == this.confirmPasswordTextBox.Text)
			{
				this.confirmPasswordTextBox.BackColor = Color.FromArgb(255, 0, 64, 0);
			}
			else
			{
				this.confirmPasswordTextBox.BackColor = Color.FromArgb(255, 64, 0, 0);
			}
		}

		private void NewPasswordTextChanged(object sender, EventArgs e)
		{
			this.ValidateConfirmation();
		}

		private void ConfirmPasswordTextChanged(object sender, EventArgs e)
		{
			this.ValidateConfirmation();
		}

		private async void OkButtonClick(object sender, EventArgs e)
		{
			if (this.newPasswordTextBox.Text != this.confirmPasswordTextBox.Text)
			{
				this.ValidateConfirmation();
				this.confirmPasswordTextBox.Focus();
				return;
			}
			bool succeeded = await this.gateway.Client.SendAsync<bool>(new ChangePasswordRequestDto(this.currentPasswordTextBox.Text, this.newPasswordTextBox.Text));
			if (succeeded)
			{
				MessageBox.Show((string)StringTable.GetFormatName(40140), (string)StringTable.GetFormatName(40252), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				this.Close();
			}
			else
			{
				MessageBox.Show((string)StringTable.GetFormatName(40022), (string)StringTable.GetFormatName(40116), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void CancelButtonClick(object sender, EventArgs e)
		{
			this.Close();
		}

		protected override void Dispose(bool a)
		{
			if (a && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(a);
		}

		/// <summary>
		///  This method is required for Windows Forms designer support.
		///  Do not change the method contents inside the source code editor. The Forms designer might
		///  not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainPanel = new Panel();
			this.confirmPasswordLabel = new Label();
			this.newPasswordLabel = new Label();
			this.currentPasswordLabel = new Label();
			this.titleLabel = new Label();
			this.confirmPasswordTextBox = new CustomTextBox();
			this.cancelButton = new GradientRepeatButton();
			this.okButton = new GradientRepeatButton();
			this.newPasswordTextBox = new CustomTextBox();
			this.currentPasswordTextBox = new CustomTextBox();
			this.mainPanel.SuspendLayout();
			base.SuspendLayout();
			this.mainPanel.BackColor = Color.FromArgb(40, 40, 40);
			this.mainPanel.BorderStyle = BorderStyle.FixedSingle;
			this.mainPanel.Controls.Add(this.confirmPasswordTextBox);
			this.mainPanel.Controls.Add(this.confirmPasswordLabel);
			this.mainPanel.Controls.Add(this.cancelButton);
			this.mainPanel.Controls.Add(this.okButton);
			this.mainPanel.Controls.Add(this.newPasswordTextBox);
			this.mainPanel.Controls.Add(this.newPasswordLabel);
			this.mainPanel.Controls.Add(this.currentPasswordTextBox);
			this.mainPanel.Controls.Add(this.currentPasswordLabel);
			this.mainPanel.Controls.Add(this.titleLabel);
			this.mainPanel.Dock = DockStyle.Fill;
			this.mainPanel.Location = new Point(0, 0);
			this.mainPanel.Name = "mainPanel";
			this.mainPanel.Size = new Size(339, 206);
			this.mainPanel.TabIndex = 2;
			this.mainPanel.Paint += this.MainPanelPaint;
			this.confirmPasswordLabel.AutoSize = true;
			this.confirmPasswordLabel.ForeColor = Color.FromArgb(224, 224, 224);
			this.confirmPasswordLabel.Location = new Point(20, 125);
			this.confirmPasswordLabel.Name = "confirmPasswordLabel";
			this.confirmPasswordLabel.Size = new Size(110, 13);
			this.confirmPasswordLabel.TabIndex = 7;
			this.confirmPasswordLabel.Text = "<##CURRENT_PASSWORD##>";
			this.newPasswordLabel.AutoSize = true;
			this.newPasswordLabel.ForeColor = Color.FromArgb(224, 224, 224);
			this.newPasswordLabel.Location = new Point(20, 98);
			this.newPasswordLabel.Name = "newPasswordLabel";
			this.newPasswordLabel.Size = new Size(81, 13);
			this.newPasswordLabel.TabIndex = 3;
			this.newPasswordLabel.Text = "<##NEW_PASSWORD##>";
			this.currentPasswordLabel.AutoSize = true;
			this.currentPasswordLabel.ForeColor = Color.FromArgb(224, 224, 224);
			this.currentPasswordLabel.Location = new Point(20, 69);
			this.currentPasswordLabel.Name = "currentPasswordLabel";
			this.currentPasswordLabel.Size = new Size(76, 13);
			this.currentPasswordLabel.TabIndex = 1;
			this.currentPasswordLabel.Text = "<##USER_NAME##>";
			this.titleLabel.Dock = DockStyle.Top;
			this.titleLabel.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold, GraphicsUnit.Point, 204);
			this.titleLabel.ForeColor = Color.White;
			this.titleLabel.Location = new Point(0, 0);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Size = new Size(337, 34);
			this.titleLabel.TabIndex = 0;
			this.titleLabel.Text = "<##PASSWORD_CHANGE_DIALOG_TITLE##>";
			this.titleLabel.TextAlign = ContentAlignment.MiddleCenter;
			this.confirmPasswordTextBox.BackColor = Color.FromArgb(64, 64, 64);
			this.confirmPasswordTextBox.BorderStyle = BorderStyle.FixedSingle;
			this.confirmPasswordTextBox.ForeColor = Color.White;
			this.confirmPasswordTextBox.Location = new Point(134, 123);
			this.confirmPasswordTextBox.Name = "confirmPasswordTextBox";
			this.confirmPasswordTextBox.Size = new Size(178, 21);
			this.confirmPasswordTextBox.TabIndex = 5;
			this.confirmPasswordTextBox.UseSystemPasswordChar = true;
			AddTextChangedHandler(this.confirmPasswordTextBox, new EventHandler(this.ConfirmPasswordTextChanged));
			this.cancelButton.Checked = false;
			this.cancelButton.SetSuspended(false);
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.FlatAppearance.BorderColor = Color.Gray;
			this.cancelButton.FlatAppearance.MouseDownBackColor = Color.Gray;
			this.cancelButton.FlatAppearance.MouseOverBackColor = Color.Gray;
			this.cancelButton.FlatStyle = FlatStyle.Flat;
			this.cancelButton.ForeColor = Color.FromArgb(224, 224, 224);
			this.cancelButton.GradientBeginColor = Color.FromArgb(40, 40, 40);
			this.cancelButton.PressedGradientBeginColor = Color.FromArgb(40, 40, 40);
			this.cancelButton.PressedGradientEndColor = Color.FromArgb(64, 0, 0);
			this.cancelButton.GradientEndColor = Color.FromArgb(40, 40, 40);
			this.cancelButton.FocusGradientBeginColor = Color.FromArgb(40, 40, 40);
			this.cancelButton.FocusGradientEndColor = Color.Maroon;
			this.cancelButton.RepeatOnHold = false;
			this.cancelButton.RepeatInterval = 100;
			this.cancelButton.Location = new Point(237, 157);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new Size(75, 23);
			this.cancelButton.TabIndex = 6;
			this.cancelButton.Text = "<##CANCEL##>";
			this.cancelButton.SetImageAlignment(DisplayMode2.Normal);
			this.cancelButton.SetTag(null);
			this.cancelButton.UseVisualStyleBackColor = true;
			AddClickHandler(this.cancelButton, new EventHandler(this.CancelButtonClick));
			this.okButton.Checked = false;
			this.okButton.SetSuspended(false);
			// The form stays open until the server accepts the change (OkButtonClick closes it
			// then); with DialogResult OK the click would end the dialog before the answer came.
			this.okButton.DialogResult = DialogResult.None;
			this.okButton.FlatAppearance.BorderColor = Color.Gray;
			this.okButton.FlatAppearance.MouseDownBackColor = Color.Gray;
			this.okButton.FlatAppearance.MouseOverBackColor = Color.Gray;
			this.okButton.FlatStyle = FlatStyle.Flat;
			this.okButton.ForeColor = Color.FromArgb(224, 224, 224);
			this.okButton.GradientBeginColor = Color.FromArgb(40, 40, 40);
			this.okButton.PressedGradientBeginColor = Color.FromArgb(40, 40, 40);
			this.okButton.PressedGradientEndColor = Color.FromArgb(0, 64, 0);
			this.okButton.GradientEndColor = Color.FromArgb(40, 40, 40);
			this.okButton.FocusGradientBeginColor = Color.FromArgb(40, 40, 40);
			this.okButton.FocusGradientEndColor = Color.Green;
			this.okButton.RepeatOnHold = false;
			this.okButton.RepeatInterval = 100;
			this.okButton.Location = new Point(41, 157);
			this.okButton.Name = "okButton";
			this.okButton.Size = new Size(75, 23);
			this.okButton.TabIndex = 8;
			this.okButton.Text = "<##SAVE##>";
			this.okButton.SetImageAlignment(DisplayMode2.Normal);
			this.okButton.SetTag(null);
			this.okButton.UseVisualStyleBackColor = true;
			AddClickHandler(this.okButton, new EventHandler(this.OkButtonClick));
			this.newPasswordTextBox.BackColor = Color.FromArgb(64, 64, 64);
			this.newPasswordTextBox.BorderStyle = BorderStyle.FixedSingle;
			this.newPasswordTextBox.ForeColor = Color.White;
			this.newPasswordTextBox.Location = new Point(134, 96);
			this.newPasswordTextBox.Name = "newPasswordTextBox";
			this.newPasswordTextBox.Size = new Size(178, 21);
			this.newPasswordTextBox.TabIndex = 4;
			this.newPasswordTextBox.UseSystemPasswordChar = true;
			AddTextChangedHandler(this.newPasswordTextBox, new EventHandler(this.NewPasswordTextChanged));
			this.currentPasswordTextBox.BackColor = Color.FromArgb(64, 64, 64);
			this.currentPasswordTextBox.BorderStyle = BorderStyle.FixedSingle;
			this.currentPasswordTextBox.ForeColor = Color.White;
			this.currentPasswordTextBox.Location = new Point(134, 69);
			this.currentPasswordTextBox.Name = "currentPasswordTextBox";
			this.currentPasswordTextBox.Size = new Size(178, 21);
			this.currentPasswordTextBox.TabIndex = 2;
			this.currentPasswordTextBox.UseSystemPasswordChar = true;
			base.AcceptButton = this.okButton;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this.cancelButton;
			base.ClientSize = new Size(339, 206);
			base.Controls.Add(this.mainPanel);
			this.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
			base.FormBorderStyle = FormBorderStyle.None;
			base.Name = "PasswordChangeForm";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "<##PASSWORD_CHANGE_DIALOG_TITLE##>";
			this.mainPanel.ResumeLayout(false);
			this.mainPanel.PerformLayout();
			base.ResumeLayout(false);
		}

		internal static void AddTextChangedHandler(object a, object b)
		{
			((Control)a).TextChanged += (EventHandler)b;
		}

		internal static void AddClickHandler(object a, object b)
		{
			((Control)a).Click += (EventHandler)b;
		}

		private readonly ProjectGateway gateway;

		private IContainer components = null;

		private GradientRepeatButton cancelButton;

		private Panel mainPanel;

		private CustomTextBox confirmPasswordTextBox;

		private Label confirmPasswordLabel;

		private GradientRepeatButton okButton;

		private CustomTextBox newPasswordTextBox;

		private Label newPasswordLabel;

		private CustomTextBox currentPasswordTextBox;

		private Label currentPasswordLabel;

		private Label titleLabel;
	}
}

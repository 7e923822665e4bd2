/*
 * Shows a modal Windows Forms dialog with an exception's message, an OK button and an Advanced
 * link that opens a more detailed error dialog. Callers store the exception with
 * SetReportedException, or through ShowError or ShowErrorOwned, before the form is shown. The Load
 * handler then fills the label from that stored exception, and the link passes the same exception
 * and the window title on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Localization3;

namespace ErrorDialogs
{
	public partial class ExceptionDialog : System.Windows.Forms.Form
	{
		private Button okButton;
		private PictureBox iconPictureBox;
		private Label messageLabel;
		private LinkLabel advancedLink;
		private Container components = null;
		/// <summary>
		/// Read once on Load and again by the Advanced link, so it must be set before ShowDialog
		/// runs.
		/// </summary>
		private Exception reportedException;

		public ExceptionDialog()
		{
			InitializeComponent();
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
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ExceptionDialog));
			this.okButton = new Button();
			this.iconPictureBox = new PictureBox();
			this.messageLabel = new Label();
			this.advancedLink = new LinkLabel();
			((ISupportInitialize)this.iconPictureBox).BeginInit();
			this.SuspendLayout();

			this.okButton.Anchor = AnchorStyles.Bottom;
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.FlatStyle = FlatStyle.System;
			this.okButton.Location = new Point(149, 59);
			this.okButton.Name = "OKButton";
			this.okButton.Size = new Size(75, 23);
			this.okButton.TabIndex = 0;
			this.okButton.Text = StringTable.GetFormatName(210906);

			this.iconPictureBox.Image = (Image)resources.GetObject(StringTable.GetFormatName(210914));
			this.iconPictureBox.Location = new Point(7, 8);
			this.iconPictureBox.Name = StringTable.GetFormatName(210952);
			this.iconPictureBox.Size = new Size(32, 32);
			this.iconPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
			this.iconPictureBox.TabIndex = 1;
			this.iconPictureBox.TabStop = false;

			this.messageLabel.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right);
			this.messageLabel.Location = new Point(45, 8);
			this.messageLabel.Name = StringTable.GetFormatName(210978);
			this.messageLabel.Size = new Size(319, 48);
			this.messageLabel.TabIndex = 2;
			this.messageLabel.Text = StringTable.GetFormatName(211012);
			this.messageLabel.TextAlign = ContentAlignment.MiddleCenter;

			this.advancedLink.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.advancedLink.AutoSize = true;
			this.advancedLink.Location = new Point(4, 64);
			this.advancedLink.Name = "linkForrest";
			this.advancedLink.Size = new Size(48, 13);
			this.advancedLink.TabIndex = 3;
			this.advancedLink.TabStop = true;
			this.advancedLink.Text = "Advanced >>";
			this.advancedLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.advancedLink_LinkClicked);

			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new Size(5, 13);
			this.CancelButton = this.okButton;
			this.ClientSize = new Size(372, 88);
			this.Controls.Add(this.advancedLink);
			this.Controls.Add(this.messageLabel);
			this.Controls.Add(this.iconPictureBox);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new Size(378, 120);
			this.Name = StringTable.GetFormatName(211114);
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = StringTable.GetFormatName(211140);
			this.Load += new EventHandler(this.ExceptionDialog_Load);
			((ISupportInitialize)this.iconPictureBox).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public Exception GetReportedException()
		{
			return this.reportedException;
		}

		public void SetReportedException(Exception exception)
		{
			this.reportedException = exception;
		}

		public DialogResult ShowError(Exception exception, string errorMessage)
		{
			// The caller's message becomes the window title; the label shows the exception's own
			// Message instead.
			this.Text = errorMessage;
			this.SetReportedException(exception);
			return this.ShowDialog();
		}

		public DialogResult ShowErrorOwned(IWin32Window owner, Exception exception, string errorMessage)
		{
			this.Text = errorMessage;
			this.SetReportedException(exception);
			return this.ShowDialog(owner);
		}

		public static void ShowExceptionStatic(object exception, object errorMessage)
		{
			// The casts throw InvalidCastException for arguments of other types, while null passes
			// through.
			ExceptionDialog dialog = new ExceptionDialog((Exception)exception, (string)errorMessage);
			dialog.ShowDialog();
		}

		private void advancedLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// Passes this.Text, which holds the errorMessage given to ShowError, as the
				// detailed dialog's message.
				ErrorReporting.ErrorDialog errorDialog = new ErrorReporting.ErrorDialog(GetReportedException(), this.Text);
				errorDialog.ShowDialog(this);
			}
			catch(Exception)
			{
			}
		}

		private void ExceptionDialog_Load(object sender, EventArgs e)
		{
			try
			{
				// With no stored exception, the label gets a string-table text in place of a
				// Message.
				if (this.reportedException == null)
				{
					this.messageLabel.Text = StringTable.GetFormatName(211166);
				}
				else
				{
					this.messageLabel.Text = this.reportedException.Message;
				}
			}
			catch(Exception ex)
			{
				this.messageLabel.Text = "Minor exception handling problem: " + ex.Message;
			}
		}

		public static void ShowExceptionOwnedStatic(object owner, object exception, object errorMessage)
		{
			ExceptionDialog dialog = new ExceptionDialog((Exception)exception, (string)errorMessage);
			dialog.ShowDialog((IWin32Window)owner);
		}
	}
}

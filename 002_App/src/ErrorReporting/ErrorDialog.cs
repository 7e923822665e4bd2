/*
 * Shows an exception's full text in a modal window with a read-only, scrollable, non-wrapping text
 * box. Callers set the title and exception and then open the dialog. The Load handler fills the
 * box from the stored exception, so the exception must be set before the dialog is shown.
 */
using System.Windows.Forms;
using System;
using System.Drawing;
using System.ComponentModel;
using System.Resources;

namespace ErrorReporting
{
	public partial class ErrorDialog : Form
	{
		private TextBox textBox;
		private Container components;
		/// <summary>
		/// Read only by ErrorDialog_Load, so changing it after the form has loaded does not update
		/// the text.
		/// </summary>
		private System.Exception exception;

		public ErrorDialog()
		{
			this.components = null;
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ResourceManager resources = new ResourceManager(typeof(ErrorDialog));
			this.textBox = new TextBox();
			this.SuspendLayout();
			this.textBox.Dock = DockStyle.Fill;
			this.textBox.Location = new Point(0, 0);
			this.textBox.MaxLength = 0;
			this.textBox.Multiline = true;
			this.textBox.Name = (string)Localization3.StringTable.GetFormatName(217314);
			this.textBox.ReadOnly = true;
			this.textBox.ScrollBars = ScrollBars.Both;
			this.textBox.Size = new Size(492, 371);
			this.textBox.TabIndex = 0;
			this.textBox.Text = "";
			this.textBox.WordWrap = false;
			this.AutoScaleBaseSize = new Size(5, 13);
			this.ClientSize = new Size(492, 371);
			this.Controls.Add(this.textBox);
			this.Icon = (Icon)resources.GetObject((string)Localization3.StringTable.GetFormatName(217348));
			this.Name = (string)Localization3.StringTable.GetFormatName(217372);
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = (string)Localization3.StringTable.GetFormatName(217412);
			this.Load += new EventHandler(this.ErrorDialog_Load);
			this.ResumeLayout(false);
		}

		public System.Exception Exception
		{
			get
			{
				return this.exception;
			}
			set
			{
				this.exception = value;
			}
		}

		public DialogResult ShowError(System.Exception exception, string title)
		{
			// The title is a localized prefix plus the caller's title. The exception is stored
			// before ShowDialog so that Load sees it.
			this.Text = (string)Localization3.StringTable.GetFormatName(217478) + title;
			this.Exception = exception;
			return this.ShowDialog();
		}

		public DialogResult ShowErrorForOwner(IWin32Window owner, System.Exception exception, string title)
		{
			this.Text = (string)Localization3.StringTable.GetFormatName(217514) + title;
			this.Exception = exception;
			return this.ShowDialog(owner);
		}

		public static void ShowStandalone(object exception, object title)
		{
			// The arguments are cast, so a wrong type throws InvalidCastException before any
			// window opens.
			ErrorDialog dialog = new ErrorDialog((System.Exception)exception, (string)title);
			dialog.ShowDialog();
		}

		private void ErrorDialog_Load(object sender, System.EventArgs e)
		{
			try
			{
				// A null exception shows a fixed localized message instead of failing.
				if (this.exception == null)
				{
					this.textBox.Text = (string)Localization3.StringTable.GetFormatName(217550);
				}
				else
				{
					this.textBox.Text = this.exception.ToString();
				}
			}
			catch (System.Exception ex)
			{
				// If ToString throws, the box shows that failure's text after a localized prefix
				// instead.
				this.textBox.Text = (string)Localization3.StringTable.GetFormatName(217588) + ex.ToString();
			}
		}

		public static void ShowOwnedError(object owner, object exception, object title)
		{
			ErrorDialog dialog = new ErrorDialog((System.Exception)exception, (string)title);
			dialog.ShowDialog((IWin32Window)owner);
		}
	}
}

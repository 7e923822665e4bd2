using System;

namespace ErrorDialogs
{
	public partial class ExceptionDialog
	{
		/// <summary>
		/// A dialog for the exception with the message as caption.
		/// </summary>
		public ExceptionDialog(Exception exception, string errorMessage) : this()
		{
			this.Text = errorMessage;
			this.SetReportedException(exception);
		}
	}
}

namespace ErrorReporting
{
	public partial class ErrorDialog
	{
		/// <summary>
		/// A report window for the exception with the title as caption.
		/// </summary>
		public ErrorDialog(System.Exception exception, string title) : this()
		{
			this.Text = title;
			this.Exception = exception;
		}
	}
}

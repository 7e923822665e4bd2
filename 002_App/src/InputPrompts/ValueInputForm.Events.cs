namespace InputPrompts
{
	using System;
	using System.Windows.Forms;
	using Ui.Dialogs;

	public partial class ValueInputForm
	{
		/// <summary>
		/// Raised with the parsed number when OK accepts the entry; kept in valueCallback.
		/// </summary>
		public event ActionHandler DialogAccepted
		{
			add { valueCallback = CombineDelegates(valueCallback, value); }
			remove { valueCallback = RemoveDelegate(valueCallback, value); }
		}

		internal static void AddClickHandler(object control, object handler)
		{
			((Control)control).Click += (EventHandler)handler;
		}
	}
}

namespace App.Controls2
{
	using System;
	using System.Windows.Forms;

	public partial class SelectableComboBox
	{
		internal static void AddTextChangedHandler(object a, object b) => ((Control)a).TextChanged += (EventHandler)b;

		internal static void AddVisibleChangedHandler(object a, object b) => ((Control)a).VisibleChanged += (EventHandler)b;

		/// <summary>
		/// Removing a handler that was not added does nothing; each add needs a matching remove.
		/// </summary>
		internal static void RemoveVisibleChangedHandler(object a, object b) => ((Control)a).VisibleChanged -= (EventHandler)b;
	}
}

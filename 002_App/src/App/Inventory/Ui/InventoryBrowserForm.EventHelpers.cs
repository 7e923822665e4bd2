using System;
using System.Windows.Forms;
using Platform;

namespace App.Inventory.Ui
{
	public partial class InventoryBrowserForm
	{
		/// <summary>
		/// Both arguments are cast, so a wrong type throws InvalidCastException.
		/// </summary>
		internal static void AddListViewHandler(object a, object b) => ((ObjectListView)a).SelectionChanged += (EventHandler)b;

		internal static void AddSearchTextHandler(object a, object b) => ((Control)a).TextChanged += (EventHandler)b;
	}
}

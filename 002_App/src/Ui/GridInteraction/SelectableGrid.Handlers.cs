using System;
using System.Windows.Forms;

namespace Ui.GridInteraction
{
	public partial class SelectableGrid
	{
		/// <summary>
		/// Throws InvalidCastException unless a is a Windows Forms Timer.
		/// </summary>
		internal static void AddTickHandler(object a, EventHandler b)
		{
			((Timer)a).Tick += b;
		}
	}
}

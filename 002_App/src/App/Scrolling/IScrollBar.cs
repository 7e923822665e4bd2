using System.Windows.Forms;
using Controls.Numeric;

namespace App.Scrolling
{
	/// <summary>
	/// A scroll bar over a value range, as scroll groups and adapters drive it.
	/// </summary>
	public interface IScrollBar : IRangeValue
	{
		long Minimum { get; set; }

		long Maximum { get; set; }

		int SmallChange { get; set; }

		int LargeChange { get; set; }

		event ScrollEventHandler Scroll;
	}
}

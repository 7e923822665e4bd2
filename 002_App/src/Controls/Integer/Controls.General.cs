/*
 * A whole-number spin box limited to -9999999 through 9999999 that exposes Value as an int instead
 * of a decimal.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace Controls.Integer
{
	[ToolboxItem(false)]
	public class IntegerUpDown : NumericUpDown
	{
		public IntegerUpDown()
		{
			DecimalPlaces = 0;
			Minimum = -9999999;
			Maximum = 9999999;
		}

		public int Value
		{
			get			{ return decimal.ToInt32(base.Value); }
			set			{ base.Value = (decimal)value; }
		}
	}
}

/*
 * A whole-number spin box from 0 to 9999999 that exposes Value as a uint instead of a decimal.
 */
using System.Linq.Expressions;
using System.Windows.Forms;
using System.ComponentModel;

namespace Controls.Unsigned
{
	[ToolboxItem(false)]
	internal class UnsignedUpDown : NumericUpDown
	{
		public UnsignedUpDown()
		{
			DecimalPlaces = 0;
			Minimum = 0;
			Maximum = 9999999;
		}

		public uint Value
		{
			get			{ return decimal.ToUInt32(base.Value); }
			// Values above Maximum make the base setter throw ArgumentOutOfRangeException.
			set			{ base.Value = (decimal)value; }
		}
	}
}

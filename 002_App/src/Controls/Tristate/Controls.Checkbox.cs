/*
 * A check box that exposes its three check states as a nullable bool and maps a horizontal
 * alignment onto the middle row of check-box placements. Value reads and writes CheckState, and
 * TextAlign reads and writes CheckAlign, so neither keeps state of its own.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Controls.Tristate
{
	[ToolboxItem(false)]
	public class TristateCheckBox : CheckBox
	{
		public bool? Value
		{
			get
			{
				switch (CheckState)
				{
					case System.Windows.Forms.CheckState.Checked:
						return true;
					case System.Windows.Forms.CheckState.Unchecked:
						return false;
					case System.Windows.Forms.CheckState.Indeterminate:
						return null;
				}

				// Reached only for a CheckState outside the three enum members.
				return false;
			}
			set
			{
				// Null maps to Indeterminate, which CheckState accepts even when ThreeState is
				// off.
				if (value == null)
					CheckState = System.Windows.Forms.CheckState.Indeterminate;
				else
					CheckState = (bool)value ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked;
			}
		}

		public HorizontalAlignment TextAlign
		{
			get
			{
				HorizontalAlignment _ta;
				ContentAlignment _ca = this.CheckAlign;
				// Any placement other than the three middle ones, for example TopRight, reads back
				// as Left.
				if (_ca == System.Drawing.ContentAlignment.MiddleLeft)
					_ta = HorizontalAlignment.Left;
				else if (_ca == System.Drawing.ContentAlignment.MiddleRight)
					_ta = HorizontalAlignment.Right;
				else if (_ca == System.Drawing.ContentAlignment.MiddleCenter)
					_ta = HorizontalAlignment.Center;
								else
					_ta = HorizontalAlignment.Left;

				return _ta;
			}
			set
			{
				switch (value)
				{
					case HorizontalAlignment.Left:
						{
CheckAlign = System.Drawing.ContentAlignment.MiddleLeft;
						}
						break;
					case HorizontalAlignment.Right:
						{
CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
						}
						break;
					case HorizontalAlignment.Center:
						CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
						break;
				}
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public TristateCheckBox()
		{
		}
	}
}

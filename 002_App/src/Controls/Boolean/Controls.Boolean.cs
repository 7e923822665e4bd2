/*
 * Offers a fixed false-then-true choice in a drop-down that cannot be typed into, with the
 * selected value read through each entry's ID member.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;

namespace Controls.Boolean
{
	[ToolboxItem(false)]
	public class BooleanComboBox : ComboBox
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public BooleanComboBox()
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
			ValueMember = "ID";

			ArrayList ls = new ArrayList();
			ls.Add(new ListItem(false, "False"));
			ls.Add(new ListItem(true, "True"));

			DataSource = ls;
		}
	}
}

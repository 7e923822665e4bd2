/*
 * Fills a non-editable drop-down with every value of the enum type passed in, each entry shown by
 * its name.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;

namespace Controls.EnumSelection
{
	[ToolboxItem(false)]
	public class EnumComboBox : ComboBox
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public EnumComboBox(Type type)
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
			ValueMember = "ID";

			ArrayList ls = new ArrayList();
			// Entries follow GetValues order, sorted by underlying number.
			foreach (var i in Enum.GetValues(type))
			{
				ls.Add(new ListItem(i, Enum.GetName(type, i)));
			}

			DataSource = ls;
		}
	}
}

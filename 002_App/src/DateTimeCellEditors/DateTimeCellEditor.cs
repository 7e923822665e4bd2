/*
 * Edits date cells in the grid through a short-format DateTimePicker that the base editor hosts.
 * The picker's checkbox shows only while IsEnabled holds, and it is set again on each change. A
 * DateTime value is loaded directly, null unchecks the picker, and any other type throws. When
 * read back, an unchecked picker gives null; otherwise it gives its Value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CellEvents;
using Exceptions;
using GridEditing;
using Localization3;
using Controls.Views;
using Views2;

namespace DateTimeCellEditors
{
	[ToolboxItem(false)]
	public class DateTimeCellEditor : GridCellEditor
	{
		protected override Control CreateEditorControl()
		{
			DateTimePicker val = new DateTimePicker();
			val.Format = DateTimePickerFormat.Short;
			val.ShowCheckBox = IsEnabled;
			return val;
		}

		protected override void OnChanged(EventArgs A_0)
		{
			base.OnChanged(A_0);
			// The picker may not exist yet when a change is raised.
			if (Picker() == null)
			{
				return;
			}
			Picker().ShowCheckBox = IsEnabled;
		}

		public DateTimePicker Picker()
		{
			return (DateTimePicker)GetHostControl();
		}

		protected override void ApplyAppearance(CellReference A_0, Control A_1)
		{
			base.ApplyAppearance(A_0, A_1);
			DateTimePicker val = (DateTimePicker)A_1;
			// The font is taken from the view that owns the cell, so the editor's text matches the
			// grid's.
			val.Font = ((ViewElement)((GridCell)A_0.Element).View).Font;
		}

		public override void SetEditValue(object V_0)
		{
			if (V_0 is DateTime)
			{
				Picker().Value = (DateTime)V_0;
				return;
			}
			if (V_0 != null)
			{
				throw new ProcessingException(StringTable.GetFormatName(213198));
			}
			Picker().Checked = false;
		}

		public override object GetDefaultValue()
		{
			if (!Picker().Checked)
			{
				return null;
			}
			return Picker().Value;
		}

		/// <summary>
		/// A typed character that starts the edit is ignored.
		/// </summary>
		protected override void InsertCharacter(char character)
		{
		}
		/// <summary>
		/// Passes DateTime to the base editor as the edited value type.
		/// </summary>
		public DateTimeCellEditor() : base(typeof(DateTime))
		{
		}
	}
}

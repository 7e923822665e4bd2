/*
 * Keeps the date editor's value handling but hosts a time-format picker with spin buttons instead
 * of a drop-down calendar.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DateTimeCellEditors;

namespace TimeCellEditors;

[ToolboxItem(false)]
public class TimeCellEditor : DateTimeCellEditor
{
	protected override Control CreateEditorControl()
	{
		DateTimePicker val = new DateTimePicker();
		val.Format = DateTimePickerFormat.Time;
		val.ShowUpDown = true;
		return val;
	}

	public DateTimePicker TimePicker()
	{
		return Picker();
	}
}

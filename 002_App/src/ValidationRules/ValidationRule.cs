/*
 * Reads a cell's value as a check setting and writes new check values through the cell's
 * controller; the controller's active flag marks the setting enabled, and writes happen only while
 * it is active.
 */
using App.Checking;
using CellEvents;
using Exceptions;
using Localization3;
using TriStateSettings;

namespace ValidationRules
{
	public class ValidationRule : ICheckable, IEventArgs
	{
		private string name;

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public Setting GetCheckState(CellReference cell)
		{
			bool enabled = false;
			if (cell.Element.GetController() != null)
			{
				enabled = cell.Element.GetController().GetIsActive();
			}

			object value = cell.Element.Model.CurrentPage.GetValue(cell);
			if (value == null)
			{
				// No value gives the default check state.
				return new Setting(enabled, default(CheckState2), name);
			}
			if (!(value is bool))
			{
				// Any other non-bool value throws.
				throw new ProcessingException(StringTable.GetFormatName(221334));
			}
			return new Setting(enabled, new bool?((bool)value), name);
		}

		public void SetChecked(CellReference cell, bool? pChecked)
		{
			// Without a controller, nothing is written.
			if (cell.Element.GetController() != null)
			{
				if (cell.Element.GetController().GetIsActive())
				{
					cell.Element.GetController().TrySetValue(cell, pChecked);
				}
			}
		}
	}
}

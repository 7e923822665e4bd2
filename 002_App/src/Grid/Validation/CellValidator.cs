/*
 * Validates a row by asking the grid to begin editing it. After data binding, a failed check
 * throws ProcessingException whose message is a localized text followed by the row number. Before
 * a selection change, the result cancels or allows the change.
 */
using System.ComponentModel;
using GridViews;
using CellEvents;
using Localization3;
using Exceptions;
using ValueEvents2;
using GridBase;

namespace Grid.Validation
{
	public class CellValidator : InteractiveControlBase
	{
		public override void OnDataBound(CellReference a, ValueEventArgs e)
		{
			base.OnDataBound(a, e);
			bool flag = CheckValue((GridView)(object)a.Grid, a.Position.GetRow());
			if (flag)
			{
				return;
			}
			throw new ProcessingException((string)ConcatStrings(StringTable.GetFormatName(213946), a.Position.GetRow().ToString()));
		}

		public override void OnSelectionChanging(CellReference a, CancelEventArgs e)
		{
			base.OnSelectionChanging(a, e);
			bool flag = CheckValue((GridView)(object)a.Grid, a.Position.GetRow());
			// Cancel is set to the inverse of the check, so it is cleared as well as set,
			// overriding any earlier value.
			SetCancel(e, !flag);
		}

		internal static bool CheckValue(object grid, int row)
		{
			return ((GridView)grid).BeginEditRow(row);
		}

		internal static object ConcatStrings(object first, object second)
		{
			return string.Concat((string)first, (string)second);
		}

		internal static void SetCancel(object args, bool cancel)
		{
			((CancelEventArgs)args).Cancel = cancel;
		}
	}
}

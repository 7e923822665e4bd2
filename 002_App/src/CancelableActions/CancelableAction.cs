/*
 * Cell control that always cancels closing requests, since its event check refuses every event.
 */
using CellEvents;
using GridBase;
using System;
using System.ComponentModel;

namespace CancelableActions
{
	public class CancelableAction : InteractiveControlBase
	{
		public static readonly object Default = new CancelableAction();

		public override void OnClosingRequested(CellReference cell, CancelEventArgs e)
		{
			base.OnClosingRequested(cell, e);
			// Overwrites any cancel value the base handler set.
			e.Cancel = !CanProcessEvent(cell, e);
		}

		public override bool CanProcessEvent(CellReference cell, EventArgs e)
		{
			return false;
		}
	}
}

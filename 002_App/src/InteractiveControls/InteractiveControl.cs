using System;

namespace InteractiveControls
{
	/// <summary>
	/// A cell controller that passes the cell's value changes on as an event, so a form can listen
	/// to edits without writing its own controller. The sender is the changed cell's reference.
	/// </summary>
	public class InteractiveControl : GridBase.InteractiveControlBase
	{
		public event EventHandler ValueChanged;

		public override void OnValueChanged(CellEvents.CellReference cell, EventArgs e)
		{
			base.OnValueChanged(cell, e);
			ValueChanged?.Invoke(cell, e);
		}
	}
}

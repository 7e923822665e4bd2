using System;
using System.ComponentModel;
using CellEvents;
using ValueEvents2;

namespace GridBase
{
	/// <summary>
	/// The controller contract names nine of its members differently from the hooks here; each
	/// forwards to its hook.
	/// </summary>
	public abstract partial class InteractiveControlBase
	{
		void global::Controls.Events.ComponentBase.HandleValidating(CellReference cell, CancelEventArgs e) => OnValidatingInput(cell, e);
		/// <summary>
		/// The pairs do not match by name: HandleResize runs OnLoaded, HandleLostFocus runs
		/// OnActivated, and so on. A hook renamed or moved must keep its own contract member.
		/// </summary>
		void global::Controls.Events.ComponentBase.HandleResize(CellReference cell, EventArgs e) => OnLoaded(cell, e);
		void global::Controls.Events.ComponentBase.HandleFormClosing(CellReference cell, CancelEventArgs e) => OnClosingRequested(cell, e);
		void global::Controls.Events.ComponentBase.HandleLostFocus(CellReference cell, EventArgs e) => OnActivated(cell, e);
		void global::Controls.Events.ComponentBase.HandleDragPayload(CellReference cell, ValueEventArgs e) => OnDataBound(cell, e);
		void global::Controls.Events.ComponentBase.HandleBeforeClose(CellReference cell, CancelEventArgs e) => OnSelectionChanging(cell, e);
		void global::Controls.Events.ComponentBase.HandleShown(CellReference cell, EventArgs e) => OnResized(cell, e);
		void global::Controls.Events.ComponentBase.HandleTick(CellReference cell, EventArgs e) => OnVisibleChanged(cell, e);
		/// <summary>
		/// This is the only member that returns a value, and the hook's answer is passed back
		/// unchanged.
		/// </summary>
		bool global::Controls.Events.ComponentBase.HandleAnyItem(CellReference cell, EventArgs e) => CanProcessEvent(cell, e);
	}
}

/*
 * Declares per-cell handlers for Windows Forms mouse, keyboard, click, drag-and-drop, focus,
 * validation, tick and form lifecycle events. Every member receives the CellEvents.CellReference
 * the event concerns, followed by its event arguments. An implementer must supply all members,
 * even those it does not use. Three members take CancelEventArgs: HandleValidating,
 * HandleFormClosing and HandleBeforeClose. HandleAnyItem is the only member that returns a value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
namespace Controls.Events
{
	public interface ComponentBase
	{
		void OnMouseDown(CellEvents.CellReference cell, MouseEventArgs e);
		void OnMouseUp(CellEvents.CellReference cell, MouseEventArgs e);
		void OnMouseMove(CellEvents.CellReference cell, MouseEventArgs e);
		void OnMouseEnter(CellEvents.CellReference cell, EventArgs e);
		void OnMouseLeave(CellEvents.CellReference cell, EventArgs e);
		void OnKeyUp(CellEvents.CellReference cell, KeyEventArgs e);
		void OnKeyDown(CellEvents.CellReference cell, KeyEventArgs e);
		void OnKeyPress(CellEvents.CellReference cell, KeyPressEventArgs e);
		void OnDoubleClick(CellEvents.CellReference cell, EventArgs e);
		void OnClick(CellEvents.CellReference cell, EventArgs e);
		/// <summary>
		/// A handler vetoes the change by setting Cancel on the CancelEventArgs; the other cancelable
		/// members use the same pattern.
		/// </summary>
		void HandleValidating(CellEvents.CellReference cell, CancelEventArgs e);
		void HandleResize(CellEvents.CellReference cell, EventArgs e);
		/// <summary>
		/// Takes a plain CancelEventArgs, so a FormClosingEventArgs can be passed in, but its
		/// CloseReason is not visible through this signature.
		/// </summary>
		void HandleFormClosing(CellEvents.CellReference cell, CancelEventArgs e);
		void HandleLostFocus(CellEvents.CellReference cell, EventArgs e);
		/// <summary>
		/// The payload arrives as a ValueEvents2.ValueEventArgs, not as the DragEventArgs used by
		/// the OnDrag members.
		/// </summary>
		void HandleDragPayload(CellEvents.CellReference cell, ValueEvents2.ValueEventArgs e);
		void OnValueChanged(CellEvents.CellReference cell, EventArgs e);
		void HandleBeforeClose(CellEvents.CellReference cell, CancelEventArgs e);
		void HandleShown(CellEvents.CellReference cell, EventArgs e);
		void HandleTick(CellEvents.CellReference cell, EventArgs e);
		/// <summary>
		/// Unlike every other member, returns a bool to the caller.
		/// </summary>
		bool HandleAnyItem(CellEvents.CellReference cell, EventArgs e);
		void OnDragDrop(CellEvents.CellReference cell, DragEventArgs e);
		void OnDragEnter(CellEvents.CellReference cell, DragEventArgs e);
		void OnDragLeave(CellEvents.CellReference cell, EventArgs e);
		void OnDragOver(CellEvents.CellReference cell, DragEventArgs e);
		/// <summary>
		/// GiveFeedbackEventArgs lets the drag source choose cursors while a drag is in progress.
		/// </summary>
		void OnGiveFeedback(CellEvents.CellReference cell, GiveFeedbackEventArgs e);
	}
}

/*
 * Hosts a WinForms control as the in-place editor for one grid cell at a time. CheckBinding
 * attaches the host to the grid's synced controls on first use, keys it to the cell's position,
 * styles it from the cell's view, loads the model value and shows it. CanApply later commits
 * through CanEdit, or reloads the value when cancelling, and then unkeys the host and clears the
 * current cell. Key presses from the host or from ProcessKeyPress go through the KeyPressed event
 * and, when left unhandled, reach InsertCharacter. Most steps run through static helpers that cast
 * their object arguments.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using CellAddressing;
using CellEvents;
using ControlItems;
using ControlSync;
using Editors;
using ExceptionEvents;
using Exceptions;
using Exceptions.Serializable;
using GridControls;
using Localization3;
using Controls.Views;
using Reflection.Accessors;
using PageCaching;
using Views2;

namespace GridEditing
{
	[ToolboxItem(false)]
	public abstract partial class GridCellEditor : ValueEditorControl
	{
		/// <summary>
		/// Guards CanApply against nested calls. It is set only inside that method's try block and
		/// cleared in its finally block, so an exception cannot leave it stuck at true.
		/// </summary>
		private bool isApplying;
		/// <summary>
		/// Delegate chain behind the KeyPressed event, stored as object. It is null while nothing
		/// is subscribed, and OnKeyPress checks for that before invoking.
		/// </summary>
		private object keyPressedHandler;

		protected abstract Control CreateEditorControl();
		private object hostControl;
		/// <summary>
		/// Pairs the host control with a grid position. AttachGrid creates it once, CheckBinding
		/// keys it to the bound cell, and CanApply keys it back to GridPosition.Empty.
		/// </summary>
		private object controlItem;

		public abstract override object GetDefaultValue();
		public abstract void SetEditValue(object value);
		protected abstract void InsertCharacter(char character);
		public Control GetHostControl()
		{
			return (Control)hostControl;
		}

		private object grid;

		public GridBase2 Grid
		{
			get
			{
				return (GridBase2)grid;
			}
		}

		private bool HasGrid()
		{
			return grid != null;
		}

		/// <summary>
		/// Runs only when no grid is stored yet, so the binder and the Validated and KeyPress
		/// handlers are added once per editor. The host starts hidden until ShowEditor runs.
		/// </summary>
		private void AttachGrid(GridBase2 gridBase)
		{
			grid = gridBase;
			controlItem = new ControlItem(GetHostControl(), GridPosition.Empty);
			HideControl(GetHostControl());
			AttachBinder(GetGridSource(gridBase), controlItem);
			AddValidatedHandler(GetHostControl(), new EventHandler(OnHostValidated));
			AddKeyPressHandler(GetHostControl(), new KeyPressEventHandler(OnHostKeyPress));
		}

		/// <summary>
		/// The host control must exist even when binding is skipped. Binding is also skipped when a
		/// data model is already present or the editor is inactive.
		/// </summary>
		internal override void CheckBinding(CellReference cell)
		{
			base.CheckBinding(cell);
			if (GetHostControl() == null)
			{
				throw new ProcessingException(StringTable.GetFormatName(208182));
			}

			if (HasDataModel() || !GetIsActive())
			{
				return;
			}

			if (cell.Element == null)
			{
				throw new ProcessingException(StringTable.GetFormatName(208230));
			}

			// The grid is taken from the first bound cell. Later cells reuse it without
			// re-registering the host.
			if (!HasGrid())
			{
				AttachGrid(cell.Grid);
			}

			BindValue(controlItem, cell.Position);
			RefreshGrid(cell.Grid);
			ApplyAppearanceOf(this, cell, GetHostControl());
			// Sets the current item before the value is loaded, because SetValueSafely reports
			// failures to the current item's grid.
			SetCurrentItem(cell);
			SetValueSafely(GetValueOf(GetCurrentPageOf(GetModelOf(cell.Element)), cell));
			ShowEditorOf(this, GetHostControl());
		}

		/// <summary>
		/// Copies the view's back color, fore color and font only when GetIsDirty returns true for
		/// this editor. Otherwise the control keeps its own appearance.
		/// </summary>
		protected virtual void ApplyAppearance(CellReference cell, Control control)
		{
			if (!IsReadOnlyOf(this))
			{
				return;
			}

			SetBackColorOf(control, GetBackColorOf(GetViewOf(cell.Element)));
			SetForeColorOf(control, GetForeColorOf(GetViewOf(cell.Element)));
			SetFontOf(control, GetFontOf(GetViewOf(cell.Element)));
		}

		protected virtual void ShowEditor(Control control)
		{
			ShowControl(control);
			BringControlToFront(control);
			FocusControl(control);
		}

		/// <summary>
		/// With no data model there is nothing to write, so the result is true. Otherwise the
		/// editor passes GetDefaultValue to TrySetValue for the current cell. Any exception goes to
		/// OnError and counts as a failed commit.
		/// </summary>
		public override bool CanEdit()
		{
			bool committed;
			if (HasDataModel())
			{
				try
				{
					committed = TryCommitOf(this, GetCurrentItem(), GetEditValueOf(this));
				}
				catch (Exception exception)
				{
					ReportErrorOf(this, new ExceptionEventArgs(exception));
					committed = false;
				}

			}
			else
			{
				committed = true;
			}

			return committed;
		}

		/// <summary>
		/// Ends the edit when it returns true. With cancel set, the edit is discarded by reloading
		/// from the model and no commit runs. A nested call gets false at once.
		/// </summary>
		internal override bool CanApply(bool cancel)
		{
			if (!HasDataModel())
			{
				return true;
			}

			if (isApplying)
			{
				return false;
			}

			isApplying = true;
			try
			{
				bool applied = true;
				if (cancel)
				{
					RefreshEditorOf(this);
				}

				// Focus leaves the host for the grid only if the host holds focus. If the grid
				// refuses focus, the edit stays open. Example: cancel is false, the host is
				// focused, the grid accepts focus and CanEdit returns false, so applied becomes
				// false and focus is returned to the host.
				if (HasFocusOf(GetHostControl()) && !FocusControl(GetCurrentItem().Grid))
				{
					applied = false;
				}

				if (applied && !cancel)
				{
					applied = CommitOf(this);
				}

				// On success, the host is reset and the binding is cleared in this order, so the
				// next CheckBinding starts from an empty cell.
				if (applied)
				{
					ResetHostControl();
					BindValue(controlItem, GridPosition.Empty);
					SetCurrentItem(CellReference.Empty);
				}
				else if (!HasFocusOf(GetHostControl()))
				{
					FocusControl(GetHostControl());
				}

				return applied;
			}
			finally
			{
				isApplying = false;
			}
		}

		/// <summary>
		/// Looks up, by reflection on the host's runtime type, a public parameterless method named
		/// by a string-table entry and calls it. If the lookup finds nothing or the call throws,
		/// the catch hides the host instead.
		/// </summary>
		private void ResetHostControl()
		{
			try
			{
				InvokeMethod(GetHostControl().GetType().GetMethod(StringTable.GetFormatName(208308)), GetHostControl(), null);
			}
			catch
			{
				HideControl(GetHostControl());
			}

		}

		/// <summary>
		/// When the host finishes validating, the current cell is deselected. Errors go to OnError
		/// rather than escaping the event.
		/// </summary>
		private void OnHostValidated(object sender, EventArgs e)
		{
			try
			{
				if (HasDataModel())
				{
					GetCurrentItem().Select(false);
				}
			}
			catch (Exception exception)
			{
				ReportErrorOf(this, new ExceptionEventArgs(exception));
			}

		}

		/// <summary>
		/// Forwards the host's unhandled key presses to OnKeyPress, so KeyPressed subscribers see
		/// them.
		/// </summary>
		private void OnHostKeyPress(object sender, KeyPressEventArgs e)
		{
			if (!IsHandled(e))
			{
				RaiseKeyPressOf(this, e);
			}

		}

		/// <summary>
		/// Needs a data model and throws without one. It reads the current item's value through the
		/// accessor from the model's current page.
		/// </summary>
		public virtual void RefreshEditor()
		{
			if (GetDataModel() == null)
			{
				throw new ProcessingException(StringTable.GetFormatName(208320));
			}

			SetValueSafely(GetValueOf(GetCurrentPageOf(GetModelOf(GetDataModel())), GetCurrentItem()));
		}

		/// <summary>
		/// If the subclass setter throws, the error is wrapped in SerializableProcessingException
		/// and handed to the current cell's grid through PaintCell2. Then DefaultInstance is set
		/// instead, so the editor is left with a value.
		/// </summary>
		public void SetValueSafely(object value)
		{
			try
			{
				SetEditValueOf(this, value);
			}
			catch (Exception exception)
			{
				ReportErrorTo(GetCurrentItem().Grid, new ExceptionEventArgs(new SerializableProcessingException(exception)));
				SetEditValueOf(this, DefaultInstance);
			}

		}

		/// <summary>
		/// Add and remove are synchronized on the instance and rebuild the chain with
		/// Delegate.Combine and Delegate.Remove.
		/// </summary>
		public event KeyPressEventHandler KeyPressed
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				keyPressedHandler = (KeyPressEventHandler)CombineHandlers3(keyPressedHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				keyPressedHandler = (KeyPressEventHandler)RemoveHandler3(keyPressedHandler, value);
			}
		}

		protected virtual void OnKeyPress(KeyPressEventArgs e)
		{
			if (IsHandled(e))
			{
				return;
			}

			if (keyPressedHandler == null)
			{
				return;
			}

			InvokeKeyPress(keyPressedHandler, this, e);
		}

		/// <summary>
		/// A subscriber can stop the character by setting Handled. Otherwise InsertCharacter
		/// receives the original KeyChar.
		/// </summary>
		public sealed override void ProcessKeyPress(char keyChar)
		{
			KeyPressEventArgs args = new KeyPressEventArgs(keyChar);
			RaiseKeyPressOf(this, args);
			if (!IsHandled(args))
			{
				InsertCharacterOf(this, GetKeyChar(args));
			}

		}

		/// <summary>
		/// The cell is ignored. The size comes from the host control with an empty proposed size.
		/// </summary>
		public override Size GetPreferredSize2(CellReference cell)
		{
			return GetPreferredSizeOf(GetHostControl(), default(Size));
		}

		/// <summary>
		/// Each helper casts its object arguments to the concrete types, so a wrong type throws
		/// InvalidCastException. Some names differ from their bodies: IsReadOnlyOf calls
		/// GetIsDirty, GetEditValueOf calls GetDefaultValue, CommitOf calls CanEdit and
		/// ReportErrorTo calls PaintCell2.
		/// </summary>
		internal static void HideControl(object control) => ((Control)control).Hide();
		internal static object CreateControlOf(object editor) => ((GridCellEditor)editor).CreateEditorControl();
		internal static object GetGridSource(object gridBase) => ((GridBase2)gridBase).DataSource;
		internal static void AttachBinder(object controls, object item) => ((SyncedControls)controls).Add2((ControlItem)item);
		internal static void AddValidatedHandler(object control, object handler) => ((Control)control).Validated += (EventHandler)handler;
		internal static void BindValue(object item, GridPosition position) => ((ControlItem)item).Key(position);
		internal static void RefreshGrid(object gridBase) => ((GridBase2)gridBase).RefreshRows();
		internal static void ApplyAppearanceOf(object editor, CellReference cell, object control) => ((GridCellEditor)editor).ApplyAppearance(cell, (Control)control);
		internal static object GetModelOf(object cell) => ((GridCell)cell).Model;
		internal static object GetCurrentPageOf(object cache) => ((PageCache)cache).CurrentPage;
		internal static object GetValueOf(object accessor, CellReference cell) => ((PropertyAccessor)accessor).GetValue(cell);
		internal static void ShowEditorOf(object editor, object control) => ((GridCellEditor)editor).ShowEditor((Control)control);
		internal static bool IsReadOnlyOf(object editor) => ((ValueEditorControl)editor).GetIsDirty();
		internal static object GetViewOf(object cell) => ((GridCell)cell).View;
		internal static Color GetBackColorOf(object view) => ((ViewElement)view).BackColor;
		internal static void SetBackColorOf(object control, Color color) => ((Control)control).BackColor = color;
		internal static Color GetForeColorOf(object view) => ((ViewElement)view).ForeColor;
		internal static void SetForeColorOf(object control, Color color) => ((Control)control).ForeColor = color;
		internal static object GetFontOf(object view) => ((ViewElement)view).Font;
		internal static void SetFontOf(object control, object font) => ((Control)control).Font = (Font)font;
		internal static void ShowControl(object control) => ((Control)control).Show();
		internal static void BringControlToFront(object control) => ((Control)control).BringToFront();
		internal static bool FocusControl(object control) => ((Control)control).Focus();
		internal static object GetEditValueOf(object editor) => ((ValueEditorControl)editor).GetDefaultValue();
		internal static bool TryCommitOf(object editor, CellReference cell, object value) => ((ValueEditorControl)editor).TrySetValue(cell, value);
		internal static void ReportErrorOf(object editor, object args) => ((GridCellEditor)editor).OnError((ExceptionEventArgs)args);
		internal static void RefreshEditorOf(object editor) => ((GridCellEditor)editor).RefreshEditor();
		internal static bool HasFocusOf(object control) => ((Control)control).ContainsFocus;
		internal static bool CommitOf(object editor) => ((ValueEditorControl)editor).CanEdit();
		internal static object InvokeMethod(object method, object target, object arguments) => ((MethodBase)method).Invoke(target, (object[])arguments);
		internal static bool IsHandled(object args) => ((KeyPressEventArgs)args).Handled;
		internal static void RaiseKeyPressOf(object editor, object args) => ((GridCellEditor)editor).OnKeyPress((KeyPressEventArgs)args);
		internal static void SetEditValueOf(object editor, object value) => ((GridCellEditor)editor).SetEditValue(value);
		internal static void ReportErrorTo(object gridBase, object args) => ((GridBase2)gridBase).PaintCell2((ExceptionEventArgs)args);
		internal static object CombineHandlers3(object first, object second) => Delegate.Combine((Delegate)first, (Delegate)second);
		internal static object RemoveHandler3(object source, object value) => Delegate.Remove((Delegate)source, (Delegate)value);
		internal static void InvokeKeyPress(object handler, object sender, object args) => ((KeyPressEventHandler)handler).Invoke(sender, (KeyPressEventArgs)args);
		internal static char GetKeyChar(object args) => ((KeyPressEventArgs)args).KeyChar;
		internal static void InsertCharacterOf(object editor, char character) => ((GridCellEditor)editor).InsertCharacter(character);
		internal static Size GetPreferredSizeOf(object control, Size proposedSize) => ((Control)control).GetPreferredSize(proposedSize);
	}
}

/*
 * A grid cell control that flips a cell's check state when the user presses the space key or
 * clicks with the left mouse button. OnMouseDown records which button went down, so OnClick can
 * tell a left click from the others. Toggle finds the cell's checkable page, inverts its state,
 * sets it and raises Changed. When IsReady returns true, it then applies the same value to each
 * other cell in the grid's selection.
 */
namespace Input.Controls {
	public class ClickableInputControl : GridBase.InteractiveControlBase {
		public static readonly object Instance;

		private object changedHandlers;
		private System.Windows.Forms.MouseButtons lastMouseButton;
		private bool isReady;

	    public event System.EventHandler Changed {
	        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	        add {
	            // Synchronized makes add and remove lock on the instance, so concurrent
	            // subscriptions do not overwrite each other's combined delegate.
	            changedHandlers = (System.EventHandler)System.Delegate.Combine((System.Delegate)changedHandlers, (System.Delegate)value);
	        }
	        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	        remove
	        {
	            changedHandlers = (System.EventHandler)System.Delegate.Remove((System.Delegate)changedHandlers, (System.Delegate)value);
	        }
	    }

	    protected virtual void OnChanged(System.EventArgs e)
	    {
	        if (changedHandlers == null)
	        {
	            return;
	        }
	        System.EventHandler handler = (System.EventHandler)changedHandlers;
	        handler((object)this, e);
	    }

	    public override void OnKeyPress(CellEvents.CellReference cell, System.Windows.Forms.KeyPressEventArgs e) {
			base.OnKeyPress(cell, e);
			// Only the space key toggles. Every other key goes only to the base handler.
			if (e.KeyChar != ' ') {
				return;
			}
			Toggle(cell, e);
		}

		public override void OnMouseDown(CellEvents.CellReference cell, System.Windows.Forms.MouseEventArgs e) {
			base.OnMouseDown(cell, e);
			lastMouseButton = e.Button;
		}

		public override void OnClick(CellEvents.CellReference cell, System.EventArgs e) {
			base.OnClick(cell, e);
			// The button comes from the last OnMouseDown, so a right or middle click ends here
			// without toggling.
			if (lastMouseButton != System.Windows.Forms.MouseButtons.Left) {
				return;
			}
			Toggle(cell, e);
		}

		public bool IsReady() {
			return isReady;
		}

		private void Toggle(CellEvents.CellReference cell, System.EventArgs e) {
			App.Checking.ICheckable checkable = (App.Checking.ICheckable)((PageCaching.PageCache)((global::Controls.Views.GridCell)cell.Element).Model).FindPage(typeof(App.Checking.ICheckable));
			if (checkable == null) {
				// Unlike ApplyToSelection, which skips such cells, the clicked cell must have a
				// checkable page.
				throw new Exceptions.ProcessingException(Localization3.StringTable.GetFormatName(211540));
			}
			TriStateSettings.Setting state = checkable.GetCheckState(cell);
			if (!state.Enabled) {
				return;
			}
			// An empty flag becomes checked. Otherwise the flag is inverted, so true gives false
			// and false gives true.
			bool value = state.Flag.HasValue ? !state.Flag.Value : true;
			cell.TryCommit();
			try {
				checkable.SetChecked(cell, value);
				cell.Select(false);
				OnChanged(System.EventArgs.Empty);
			} catch (System.Exception ex) {
				// On failure the cell is selected with true, and the error is rethrown wrapped
				// with an empty message.
				cell.Select(true);
				throw new System.Exception(string.Empty, ex);
			}
			// The selection is updated only after the clicked cell was set without error.
			if (!IsReady()) {
				return;
			}
			ApplyToSelection(cell, value);
		}

		private void ApplyToSelection(CellEvents.CellReference cell, bool value) {
			// The range set is cloned and then expanded into a list of cell positions.
			System.Collections.Generic.List<CellAddressing.GridPosition> positions = (System.Collections.Generic.List<CellAddressing.GridPosition>)((global::Ranges.RangeSet)((global::CellHosting.CellHost)((GridControls.GridBase2)cell.Grid).SelectionHost).Clone()).GetCellsPositions();
			foreach (CellAddressing.GridPosition position in positions) {
				global::Controls.Views.GridCell other = (global::Controls.Views.GridCell)((GridControls.GridBase2)cell.Grid).FindCell(position);
				if ((object)other == (object)this || other == null) {
					continue;
				}
				App.Checking.ICheckable checkable = (App.Checking.ICheckable)((PageCaching.PageCache)other.Model).FindPage(typeof(App.Checking.ICheckable));
				if (checkable == null) {
					continue;
				}
				CellEvents.CellReference otherCell = new CellEvents.CellReference(cell.Grid, position, other);
				otherCell.TryCommit();
				try {
					checkable.SetChecked(otherCell, value);
					otherCell.Select(false);
				} catch (System.Exception) {
					otherCell.Select(true);
					// A failure stops the loop, and cells already handled keep the new value.
					throw;
				}
			}
		}

	    static ClickableInputControl() {
	        Diagnostics2.Bootstrapper.Initialize();
	        // The bootstrapper runs before the single shared instance is created.
	        Instance = new ClickableInputControl();
	    }
	}
}

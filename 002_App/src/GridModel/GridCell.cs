/*
 * Represents one cell of a grid sheet that knows its row, column and span once attached, and
 * reaches its value, text and image through the bound model. Attach stores the sheet and then
 * finds the row and column through it. Detach clears all three, so Range falls back to
 * TextRange.Empty. Range combines the row index, the column's GetRowCount result and the two spans
 * into a rectangle, and CreateReference builds a CellReference from its start for Value and
 * DisplayText. SetSpan keeps the span fields and the sheet's span registration in step, and rolls
 * the fields back on a RenderingException.
 */
using Bindings2;
using CellAddressing;
using CellEvents;
using CustomExceptions;
using Diagnostics2;
using GridControls;
using GridItems;
using GridSheets;
using ImageWrappers;
using Localization3;
using RangeModel;
using TextProviders;

namespace GridModel {
	public partial class GridCell:
		ModelViewBinding, GridItem, global::Controls.Views.GridCell {
		
		/// <summary>
		/// Stored as object and cast on read by Grid, Column and Row; null while the cell is
		/// detached.
		/// </summary>
		private object grid;
		private object column;
		private object row;
		private object tag;
		/// <summary>
		/// Kept in step with the sheet by SetSpan; the public setters only accept values of 1 or
		/// more.
		/// </summary>
		private int columnSpan;
		private int rowSpan;
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public GridCell():
			this(((object)(null))) {
			Bootstrapper.Initialize();
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public virtual void Attach(GridSheet grid, GridPosition position) {
			this.grid = grid;
			// The grid field must be set first, because Grid reads it to look up the row and
			// column.
			this.row = this.Grid.Rows[position.GetRow()];
			// The as cast leaves column null when the entry is not a GridSheet.GridColumn.
			this.column = this.Grid.Columns[position.Column] as GridSheet.GridColumn;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public virtual void Detach() {
			// Tag and both spans are kept; only the links to the sheet are dropped.
			this.grid = null;
			this.column = null;
			this.row = null;
		}
		
		public GridSheet Grid {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return ((GridSheet)(this.grid));
			}
		}
		
		public GridSheet.GridColumn Column {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return ((GridSheet.GridColumn)(this.column));
			}
		}
		
		public GridSheet.GridRowSet Row {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return ((GridSheet.GridRowSet)(this.row));
			}
		}
		
		public TextRange Range {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				int columnIndex;
				int rowIndex;
				TextRange range;
				// Example: row index 3, column index 2, RowSpan 2 and ColumnSpan 3 give the
				// rectangle (3, 2, 4, 4); the checked block throws OverflowException if an end
				// index passes int.MaxValue.
				if (this.Grid != null) {
					columnIndex = this.Column.GetRowCount();
					rowIndex = this.Row.GetIndex();
					range = checked(new TextRange(rowIndex, columnIndex, rowIndex + this.RowSpan - 1, columnIndex + this.ColumnSpan - 1));
				}
				else {
					range = TextRange.Empty;
				}
				return range;
			}
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected CellReference CreateReference() {
			// Built anew on each call from the top-left corner of Range, so it follows any span
			// change or reattachment.
			return new CellReference(((GridBase2)(this.Grid)), this.Range.Start, ((global::Controls.Views.GridCell)(this)));
		}
		
		public virtual string DisplayText {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.CreateReference().GetDisplayText();
			}
		}
		
		public virtual object Value {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				// Reads and writes go to the model's current page, keyed by a fresh reference for
				// this cell.
				return this.Model.CurrentPage.GetValue(this.CreateReference());
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.Model.CurrentPage.SetValue(this.CreateReference(), value);
			}
		}
		
		public virtual object Tag {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.tag;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.tag = value;
			}
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override string ToString() {
			return this.DisplayText;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SetSpan(int rowSpan, int columnSpan) {
			int oldColumnSpan;
			int oldRowSpan;
			// Saved so the catch block can put both fields back if the sheet rejects the change.
			oldColumnSpan = this.ColumnSpan;
			oldRowSpan = this.rowSpan;
			try {
				bool wasSpanning = false;
				// The cell counted as spanning before the change if either span exceeded 1.
				if (!(this.columnSpan <= 1 && this.rowSpan <= 1)) {
					wasSpanning = true;
				}
				this.columnSpan = columnSpan;
				this.rowSpan = rowSpan;
				// A detached cell, or a 1x1 result for a cell that did not span before, changes only
				// the fields and makes no sheet call.
				if (this.grid != null && (wasSpanning || !(this.columnSpan == 1 && this.rowSpan == 1))) {
					// Example: going from 1x1 to 2x1 calls AddSpan, while going from 2x1 back to
					// 1x1 calls UpdateSpan.
					if (!wasSpanning) {
						this.Grid.AddSpan(this.Row.GetIndex(), this.Column.GetRowCount(), this);
					}
					else {
						this.Grid.UpdateSpan(this.Row.GetIndex(), this.Column.GetRowCount(), this);
					}
				}
			}
			catch (RenderingException f) {
				this.columnSpan = oldColumnSpan;
				this.rowSpan = oldRowSpan;
				// The fields are restored before the wrapped exception is thrown, so the cell
				// keeps its previous span.
				throw new RenderingException(StringTable.GetFormatName(206386), f);
			}
		}
		
		public int ColumnSpan {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.columnSpan;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				// SetSpan checks no range itself, so values below 1 are rejected here; the current
				// RowSpan is passed through unchanged.
				if ((value >= 1)) {
					this.SetSpan(this.RowSpan, value);
				}
				else {
					throw new System.ArgumentOutOfRangeException(StringTable.GetFormatName(206428));
				}
			}
		}
		
		public int RowSpan {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.rowSpan;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				// Mirrors ColumnSpan: the current ColumnSpan is kept, and values below 1 throw.
				if ((value >= 1)) {
					this.SetSpan(value, this.ColumnSpan);
				}
				else {
					throw new System.ArgumentOutOfRangeException(StringTable.GetFormatName(206452));
				}
			}
		}
		
		private TextProvider TextSource {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				// Looked up by type on each access rather than cached, so Text goes to whatever
				// TextProvider page the model holds at that moment.
				return ((TextProvider)(this.Model.FindPage(typeof(TextProvider))));
			}
		}
		
		public string Text {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return ((string)(this.TextSource.Text));
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.TextSource.Text = value;
			}
		}
		
		private ImageWrapper ImageSource {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				// Uses the same per-access lookup as TextSource, here for the image page.
				return ((ImageWrapper)(this.Model.FindPage(typeof(ImageWrapper))));
			}
		}
		
		public System.Drawing.Image Image {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return ((System.Drawing.Image)(this.ImageSource.Image));
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.ImageSource.Image = value;
			}
		}
	}
}

/*
 * Draws the cells of a range, exposes typed access to the tooltip, selection and data-source
 * fields, and implements a page-down scroll. CustomScrollPageDown takes the range around the
 * current cell and the row list from GetViewRowIndices. Helpers measure a page by summing
 * GetRowHeight, and others search for rows where ValidateEditPoint accepts the current column.
 * Both page helpers subtract the heights of rows before index ComputeFirstVisibleColumn() from the
 * view height, so those leading rows never count toward a page. When no move is possible, the
 * method calls SelectionContainsCell(CurrentSelection, 1, 0) and returns.
 */
using CellAddressing;
using Grid.Collections;
using CellEvents;
using DataModel;
using DrawingModel;
using EditingOptions;
using Interaction;
using RangeModel;
using Ranges;

using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace GridControls
{
	public abstract partial class GridBase2 : ScrollHostControl
	{
		#region Rendering
		/// <summary>
		/// Draws every cell of the given range that has an element and a value.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void RenderItems( RangeSet range ){
			CellList cells = (CellList)ReadCellPositions( range );
			CellReference cell;
			foreach(GridPosition position in cells){
				cell = new CellReference( this, position );
				if( cell.Element == null )
					continue;
				// A cell is drawn only if both its element and the value read from it are
				// non-null; the value is read again for drawing.
				if( ReadCellValue( cell.Element ) == null )
					continue;
				DrawCell2( ReadCellValue( cell.Element ), cell );
			}
		}
		#endregion Rendering
		#region ToolTip
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetStatusText(){
			return (string)GetCellToolTip( hoverState, this);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetStatusText( string text ){
			 SetCellToolTip( hoverState, this, text );
		}
		public ToolTip ToolTip{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return (ToolTip)hoverState;
			}
		}
		#endregion ToolTip
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DataSource GetDataSource(){
				return (DataSource)dataSource;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public InteractiveItemList GetSelectionModel(){
				return (InteractiveItemList)focusState;
		}
		[DefaultValue(EditFlags.Default)]
		public EditFlags ScrollBehavior{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{
				return scrollBehavior;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set{
				scrollBehavior = value;
			}
		}
		[DefaultValue(false)]
		public bool IsScrollEnabled{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get{
				return isCaptured;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set{
				isCaptured = value;
			}
		}
		#region Scrolling
		/// <summary>
		/// Scrolls one page down and moves the cursor to an editable row.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void CustomScrollPageDown(){
			int topRow, bottomRow;
			TextRange range = GetCellRangeAt( this, InvokeGetCurrentCell( CurrentSelection ) );
			// With no range around the current cell there is nothing to page from, so the fallback
			// call runs instead.
			if( range.IsEmpty() ){
				SelectionContainsCell( CurrentSelection, 1, 0 );
				return;
			}
			List<int> rows = GetViewRowIndices( false );
			// The list must hold more than ComputeFirstVisibleColumn() + 1 rows, or the fallback
			// runs. If that value is 1, at least 3 rows are needed before rows[1] and the last
			// entry are read.
			if( !(GetListCount( rows ) > checked( ComputeFirstVisibleColumn() + 1 )) ){
				SelectionContainsCell( CurrentSelection, 1, 0 );
				return;
			}
			int firstRow = rows[ ComputeFirstVisibleColumn() ];
			int lastRow = rows[ checked( GetListCount( rows ) - 1 ) ];
			// When the range starts outside the shown rows, the new page begins at the range start
			// and the target is its last editable row.
			if( !IsWithinLineRange( range.Start.GetRow() ) ){
				topRow = range.Start.GetRow();
				int pageEnd = FindWordStart( topRow );
				bottomRow = FindColumnBetween( topRow, pageEnd );
			} else {
				int lastEditableRow = FindColumnBetween( firstRow, lastRow );
				// The first press only moves the cursor to the last editable row already shown,
				// without scrolling; scrolling happens once the cursor is on that row.
				if( !range.ContainsLine( lastEditableRow ) ){
					GridPosition target = new GridPosition( lastEditableRow, InvokeGetCurrentCell( CurrentSelection ).Column );
					ProcessCellEdit( CurrentSelection, target, true );
					return;
				}
				// If no editable row exists at or after the last shown row, the fallback runs.
				if( FindPreviousColumn( lastRow ) == -1 ){
					SelectionContainsCell( CurrentSelection, 1, 0 );
					return;
				}
				topRow = lastRow;
				int pageEnd = FindWordStart( topRow );
				bottomRow = FindColumnBetween( topRow, pageEnd );
				// If the new page holds no editable row, the next editable row after the page end
				// becomes the bottom, and the top is recomputed so that a page ends on that row.
				if( bottomRow == -1 ){
					bottomRow = FindPreviousColumn( pageEnd );
					topRow = FindPageTop( bottomRow );
				}
			}
			int scrollRow, cursorRow;
			ComputeVisibleRowRange( topRow, bottomRow, out scrollRow, out cursorRow );
			scrollRow = FindFlaggedRowAbove( scrollRow );
			base.ScrollRows( checked( scrollRow - ComputeFirstVisibleColumn() ) );
			// The cursor moves only if cursorRow lies outside the current range.
			if( range.ContainsLine( cursorRow ) )
				return;
			GridPosition position = new GridPosition( cursorRow, InvokeGetCurrentCell( CurrentSelection ).Column );
			ProcessCellEdit( CurrentSelection, position, true );
		}
		/// <summary>
		/// Walks back from the given row to the nearest flagged row, stopping at the first visible row.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private int FindFlaggedRowAbove( int row ){
			if( row == 0 )
				return 0;
			int current = row;
			// The search never goes above row ComputeFirstVisibleColumn(), which is also returned
			// when no row in between is flagged.
			while( current >= ComputeFirstVisibleColumn() ){
				if( HasStateFlag( Rows, current ) )
					return current;
				current = checked( current - 1 );
			}
			return ComputeFirstVisibleColumn();
		}
		/// <summary>
		/// Returns the first editable row at or after the given row, or -1.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private int FindPreviousColumn( int row ){
			int current = row;
			GridPosition pos;
			// The scan runs down to the last row of Rows, not just the shown rows.
			while( current < GetRowCount( Rows ) ){
				pos = new GridPosition( current, InvokeGetCurrentCell( CurrentSelection ).Column );
				if( ValidateEditPoint( CurrentSelection, pos ) )
					return current;
				current = checked( current + 1 );
			}
			return -1;
		}
		/// <summary>
		/// Returns the last editable row between the two rows, or -1.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private int FindColumnBetween( int firstRow, int lastRow ){
			GridPosition pos;
			// The scan goes upward from lastRow. If firstRow is greater than lastRow, the loop
			// never runs and -1 is returned.
			for( int current = lastRow; current >= firstRow; current = checked( current - 1 ) ){
				pos = new GridPosition( current, InvokeGetCurrentCell( CurrentSelection ).Column );
				if( ValidateEditPoint( CurrentSelection, pos ) )
					return current;
			}
			return -1;
		}
		/// <summary>
		/// Tells whether the row lies within the rows shown in the view.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool IsWithinLineRange( int row ){
			List<int> rows = GetViewRowIndices( false );
			int first = rows[ComputeFirstVisibleColumn()], last = rows[checked(GetListCount(rows) - 1)];
			// Both bounds are inclusive, so the first and last shown rows count as within.
			if( row > last || row < first )
				return false;
			return true;
		}
		/// <summary>
		/// Returns the top row of a page that ends at the given row.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private int FindPageTop( int bottomRow ){
			Rectangle view = GetViewRectangle();
			int available = view.Height;
			int used = 0;
			// For example, a view 200 high with leading rows totalling 20 leaves 180 for the page.
			for( int row = 0; row < ComputeFirstVisibleColumn(); row = checked( row + 1 ) )
				available = checked( available - GetRowHeight( Rows, row ) );
			int current = bottomRow;
			while( current >= ComputeFirstVisibleColumn() ){
				used = checked( used + GetRowHeight( Rows, current ) );
				if( used == available )
					return current;
				// On overflow the row below is returned, so the page fits. The exception is when
				// bottomRow alone is taller than the space, in which case bottomRow is returned.
				if( used > available ){
					if( current == bottomRow )
						return current;
					return checked( current + 1 );
				}
				current = checked( current - 1 );
			}
			// Reached only when every row from bottomRow up to ComputeFirstVisibleColumn() fits
			// without exactly filling the space.
			return 0;
		}
		/// <summary>
		/// Returns the last row of a page that starts at the given row.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private int FindWordStart( int topRow ){
			Rectangle view = GetViewRectangle();
			int available = view.Height;
			int used = 0;
			for( int row = 0; row < ComputeFirstVisibleColumn(); row = checked( row + 1 ) )
				available = checked( available - GetRowHeight( Rows, row ) );
			int current = topRow;
			while( current < GetRowCount( Rows ) ){
				used = checked( used + GetRowHeight( Rows, current ) );
				// For example, with 100 available and rows 30 high from topRow 5, the running
				// totals are 30, 60, 90 and then 120 at row 8. That overflows, so 7 is returned.
				if( used == available )
					return current;
				if( used > available ){
					if( current == topRow )
						return current;
					return checked( current - 1 );
				}
				current = checked( current + 1 );
			}
			// When the rows run out before the space fills, the page ends at the last row.
			return checked( GetRowCount( Rows ) - 1 );
		}
		#endregion Scrolling
	}
}

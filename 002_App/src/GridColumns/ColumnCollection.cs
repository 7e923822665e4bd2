/*
 * Keeps an ordered list of GridCursor columns for a grid and serves it to the layout base class
 * through overrides for count, width, auto-size mode and visibility. Inserts and removals are
 * checked first; then the list changes, a layout is requested and the add or remove events fire,
 * and the added and removed handlers also refresh layout. Moving a column is done as a chain of
 * adjacent swaps, each requesting a layout. Visibility lives in each column's dirty flag, so a
 * hidden column reports a width of zero.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Events.ColumnSelection;
using Events.Interval;
using Exceptions;
using Grid.Selection;

#endregion

namespace GridColumns
{
	public class ColumnCollection: ColumnVisibility.ColumnLayoutBase, IEnumerable
	{
		private List<GridCursor>	columnList;

		public ColumnCollection( GridControls.GridBase2 grid ) : base( grid )
		{
			columnList = new List<GridCursor>();
		}

		#region · Methods ·

		public bool IsRangeValid( int index, int count )
		{
			// Passes only a range lying wholly inside the list: with Count 5, index 3 and count 2
			// passes, but count 3 fails since 6 exceeds 5; a count of zero always fails.
			return ( index < Count ) && ( index >= 0 ) && ( count > 0 ) && (index + count) <= Count;
		}

		public bool IsInsertRangeValid( int index, int count )
		{
			// Index may equal Count so columns can be appended at the end; an empty batch fails
			// because count must be positive.
			return (index <= Count) && (index >= 0) && (count > 0);
		}

		public void AddColumn( GridCursor column )
		{
			InsertColumn( Count, column );
		}

		public void InsertColumn( int index, GridCursor column )
		{
			InsertColumns( index, new[] { column } );
		}

		public void InsertColumns( int index, params GridCursor[] columns )
		{
			if ( !IsInsertRangeValid( index, columns.Length ) ) throw new ProcessingException( Localization3.StringTable.GetFormatName( 210248 ) );

			// Inserting at index + i keeps the given columns in array order, starting at index.
			for ( int i = 0; i < columns.Length; i++ )
				columnList.Insert( index + i, columns[ i ] );

			RequestLayout();

			OnColumnsAdded( new IntervalEventArgs( index, columns.Length ) );
		}

		public void RemoveAt( int index )
		{
			RemoveRange( index, 1 );
		}

		public virtual void RemoveRange( int index, int count )
		{
			if ( !IsRangeValid( index, count ) ) throw new ProcessingException( Localization3.StringTable.GetFormatName( 210278 ) );

			var args = new IntervalEventArgs( index, count );

			// Removing fires before the list changes, so handlers can still read the columns about
			// to go.
			OnColumnsRemoving( args );

			columnList.RemoveRange( index, count );

			OnColumnsRemoved( args );

			RequestLayout();
		}

		public void SortColumns( int from, int to )
		{
			int c;

			// If we're moving from a higher position to a lower position we
			// should move the range of columns backward.
			if ( from > to )
			{
				// Walks the column at from down one slot per swap: from 4 to 1 swaps 4-3, 3-2,
				// 2-1, leaving it at 1 and shifting the columns in between up by one.
				for ( c = from; c > to; c -= 1 ) 
					SwapColumns( c, c - 1 );
			}

			// If we're moving from a lower position to a higher position we
			// should move the range of columns forward.
			if ( from < to )
			{
				// Mirror case: from 1 to 4 swaps 1-2, 2-3, 3-4, so the column ends at 4 and the
				// others shift down by one.
				for ( c = from; c < to; c++ ) 
					SwapColumns( c, c + 1 );
			}
		}

		public void SwapColumns( int first, int second )
		{
			if ( first != second )
			{
				GridCursor aColumn = this[ first ];
				GridCursor bColumn = this[ second ];

				columnList[ first ] = bColumn;
				columnList[ second ] = aColumn;

				RequestLayout();
			}
		}

		#endregion

		#region · Events ·

		public event global::Events.Sorting.LayoutEventHandler LayoutChanged;
		public event global::ColumnsEventHandler ColumnsRemoved;
		public event global::ColumnsEventHandler ColumnsAdded;
		public event global::ColumnsEventHandler ColumnsRemoving;

		#endregion

		#region · Event Handlers ·

		protected virtual void OnColumnsAdded( IntervalEventArgs args )
		{
			if ( ColumnsAdded != null ) ColumnsAdded( this, args );

			RefreshLayout();
		}

		protected virtual void OnColumnsRemoved( IntervalEventArgs args )
		{
			if ( ColumnsRemoved != null ) ColumnsRemoved( this, args );

			RefreshLayout();
		}

		protected virtual void OnColumnsRemoving( IntervalEventArgs args )
		{
			if ( ColumnsRemoving != null ) ColumnsRemoving( this, args );
		}

		#endregion

		#region · Properties ·

		public GridCursor this[int index]
		{
			get
			{
				// An out-of-range index yields default(GridCursor) instead of throwing.
				return ( index < 0 || index >= columnList.Count ) ? default( GridCursor ) : columnList[ index ];
			}
		}

		#endregion

		#region · Layout ·

		protected override void OnLayout()
		{
			base.OnLayout();
		}

		public void NotifyLayoutChanged( ColumnSelectedEventArgs args )
		{
			RequestLayout();

			if ( LayoutChanged != null ) LayoutChanged( this, args );
		}

		#endregion

		#region · Column Members ·

		public int IndexOfColumn( GridCursor column )
		{
			return columnList.IndexOf( column );
		}

		public void GetVisibleColumnIndexes()
		{
			// Gathers indexes from Grid.Rows within the scroll area's vertical span; when there
			// are any, widths are applied from the first to the last of them.
			List<int> scrollableColumnsOffsets = Grid.Rows.CollectRowsInRange( Grid.GetScrollArea().Y, Grid.GetScrollArea().Height, true, false );

			if ( scrollableColumnsOffsets.Count <= 0 )
				return;

			ApplyWidthsToAllColumns( false, scrollableColumnsOffsets[ 0 ], scrollableColumnsOffsets[ scrollableColumnsOffsets.Count - 1 ] );
		}

		public void Clear()
		{
			// Returns early on an empty list because RemoveRange rejects a count of zero.
			if ( Count <= 0 )
				return;

			RemoveRange( 0, Count );
		}

		public override int GetWidth( int index )
		{
			// Hidden columns report zero, so layout gives them no space.
			return IsColumnVisible( index ) ? this[ index ].GetLength() : 0;
		}

		public override void SetWidth( int index, int width )
		{
			this[ index ].SetLength( width );
		}

		public override LayoutTypes.AutoSizeMode GetAutoSizeMode( int index )
		{
			return this[ index ].GetState();
		}

		public override bool IsColumnVisible( int index )
		{
			// The dirty flag is the visibility state: ShowColumn sets it true and HideColumn sets
			// it false.
			return this[ index ].GetDirty();
		}

		public override void HideColumn( int index )
		{
			this[ index ].SetDirty( false );
		}

		public override void ShowColumn( int index )
		{
			this[ index ].SetDirty( true );
		}

		public override int Count
		{
			get { return columnList.Count; }
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return columnList.GetEnumerator();
		}

		#endregion
	}
}

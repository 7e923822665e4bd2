/*
 * Wraps a FluentList of TextRange values, seeded with one range, as a RangeContracts.RangeSet.
 * Adds and removes go to the base list, and lookups by position go through FindFirst and Find.
 * Redim grows the set through Refresh until the last range is large enough.
 */
namespace App.Ranges {
	public class RangeSet : App.Lists2.FluentList, global::RangeContracts.RangeSet
	 {
		public RangeSet(RangeModel.TextRange a) : base(a) => InitializeStatics();
		
		public RangeModel.TextRange[] ToArray() {
			return (RangeModel.TextRange[])ConvertListToArray(GetAllItems());
		}

		public void Remove( RangeModel.TextRange a )
		 {
			base.Remove(a);
		}

		public void Redim(
			int a,
			int b
		) {
			RangeModel.TextRange c = GetLastItem();

			// Loops until the last range's LineSpan is strictly greater than a, so with a = 3 a
			// span of 3 still triggers another Refresh.
			while (c.LineSpan <= a) {
				Refresh();
				c = GetLastItem();
			}

			c = GetLastItem();

			while (c.ColumnSpan <= b) {
				Refresh();
				c = GetLastItem();
			}
		}

		public void Update( RangeModel.TextRange a, RangeModel.TextRange b )
		{
			System.Nullable<RangeModel.TextRange> range = FindFirst( a.Start );

			// The check comes before Remove, so a missing start position throws without changing
			// the set.
			if (range == null) {
				throw new App.Exceptions.InternalException();
			}

			Remove( a );
			base.Add( b );
		}

		public void Add( RangeModel.TextRange a ) {
			base.Add(a);
		}

		public System.Collections.Generic.List<RangeModel.TextRange> GetRanges( RangeModel.TextRange a ) {
			return Find(a);
		}

		public System.Nullable<RangeModel.TextRange> GetFirstIntersectedRange( CellAddressing.GridPosition a )
		{
			var val = FindFirst(a);

			if (val == null) {
				return null;
			}

			return val;
		}

		public System.Nullable<RangeModel.TextRange> FindRangeWithStart( CellAddressing.GridPosition a )
		{
			System.Nullable<RangeModel.TextRange> return_val;
			return_val = FindFirst( a );
			return return_val;
		}

		internal static void InitializeStatics() {
			Diagnostics2.Bootstrapper.Initialize();
		}

		internal static object ConvertListToArray(object a) => ((System.Collections.Generic.List<RangeModel.TextRange>)a).ToArray();
	}
}

/*
 * A grid cell that adds a start date and an end date, each exposed only through a read-only
 * property returning the stored field.
 */
using GridModel;

namespace GridDates {
	public class DateRangeCell:
		GridCell {
		
		private global::System.DateTime startDate;
		private global::System.DateTime endDate;
		
		public global::System.DateTime StartDate {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.startDate;
			}
		}
		
		public global::System.DateTime EndDate {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.endDate;
			}
		}
	}
}

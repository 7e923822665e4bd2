/*
 * Event data holding a start time, an end time and a target CellTitle, set once in the constructor
 * and read back through getter methods with no setters.
 */
using System;

namespace Presentation.Events {
	public partial class RangeChangedEventArgs : EventArgs {
		private DateTime startTime;
		private DateTime endTime;
		private CellTitle target;

		/// <summary>
		/// The bootstrapper and Attach run before any field is assigned; start and end are stored
		/// as given, with no check that start comes before end.
		/// </summary>
		public RangeChangedEventArgs(DateTime start, DateTime end, CellTitle target) {
			InitializeRange();
			Attach(this);
			startTime = start;
			endTime = end;
			this.target = target;
		}

		internal static void InitializeRange() {
			Diagnostics2.Bootstrapper.Initialize();
		}

		public DateTime Start() {
			return startTime;
		}

		public DateTime End() {
			return endTime;
		}

		public CellTitle Target() {
			return target;
		}
		internal static void Attach(object a) { }
	}
}

using System;

namespace Presentation.Models {
	public partial class ScheduleItem {
		// The title contract reads the times as properties and names the overlap test Covers.
		DateTime CellTitle.StartTime => GetStartTime();
		DateTime CellTitle.EndTime => GetEndTime();
		bool CellTitle.Covers(DateTime time) => Overlaps(time);

		internal static void Attach(object a) { }
	}
}

/*
 * A list of CellTitle items that, on creation, calls the diagnostics bootstrapper and then passes
 * itself to Attach.
 */
using System.Collections.Generic;

namespace Presentation.Collections {
	public partial class ScheduleItemList : List<CellTitle> {
		public ScheduleItemList() {
			InitializeList();
			Attach(this);
		}

		internal static void InitializeList() {
			Diagnostics2.Bootstrapper.Initialize();
		}
		internal static void Attach(object a) { }
	}
}

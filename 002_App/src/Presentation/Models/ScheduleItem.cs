/*
 * A schedule entry: a CellTitle with a title and start and end times that owns a LabelElement view
 * whose border begins as CellBorder.Default. Title and times are plain fields whose setters accept
 * any value, and Overlaps tests whether a moment falls inside the item.
 */
using System;
using System.ComponentModel;
using App.Borders;

namespace Presentation.Models {
	public partial class ScheduleItem : CellTitle {
		private DateTime startTime;
		private DateTime endTime;
		private string title;
		private Views2.ViewElement view;
		private global::Controls.Events.ComponentBase border;

		public ScheduleItem(string title, DateTime start, DateTime end) {
			InitializeItem();
			Attach(this);
			// The view is created before anything else is assigned because the last step of the
			// constructor sets its Border.
			view = new Styles2.LabelElement();
			startTime = start;
			endTime = end;
			this.title = title;
			view.Border = CellBorder.Default;
		}

		internal static void InitializeItem() {
			Diagnostics2.Bootstrapper.Initialize();
		}

		public DateTime GetStartTime() {
			return startTime;
		}

		public void SetStartTime(DateTime value) {
			startTime = value;
		}

		public DateTime GetEndTime() {
			return endTime;
		}

		public void SetEndTime(DateTime value) {
			endTime = value;
		}

		public virtual string Title {
			get {
				return title;
			}
			set {
				title = value;
			}
		}

		[Browsable(false)]
		public virtual Views2.ViewElement View {
			get {
				return view;
			}
			set {
				view = value;
			}
		}

		/// <summary>
		/// Half-open test: an item from 9:00 to 10:00 overlaps 9:00 and 9:59 but not 10:00, so
		/// back-to-back items never both match one moment.
		/// </summary>
		public bool Overlaps(DateTime time) {
			return startTime <= time && endTime > time;
		}

		[Browsable(false)]
		public global::Controls.Events.ComponentBase Border {
			get {
				return border;
			}
			set {
				border = value;
			}
		}
	}
}

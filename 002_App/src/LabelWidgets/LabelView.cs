/*
 * Label view built on WidgetBase; each construction calls the diagnostics bootstrapper after the
 * base constructor has run.
 */
using Presentation.Widgets;

namespace LabelWidgets {
	public class LabelView : WidgetBase {
		public LabelView(object data) : base(data) {
			InitializeLabel();
		}

		internal static void InitializeLabel() {
			Diagnostics2.Bootstrapper.Initialize();
		}
	}
}

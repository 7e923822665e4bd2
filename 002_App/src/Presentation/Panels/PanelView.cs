/*
 * Panel view on ViewBase; construction passes data to the base, then runs the diagnostics
 * bootstrapper.
 */
using Presentation.Core;

namespace Presentation.Panels {
	public class PanelView : ViewBase {
		public PanelView(object data) : base(data) {
			InitializePanel();
		}

		internal static void InitializePanel() {
			Diagnostics2.Bootstrapper.Initialize();
		}
	}
}

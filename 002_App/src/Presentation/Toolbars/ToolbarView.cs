/*
 * Toolbar view on ViewBase; construction passes data to the base, then runs the diagnostics
 * bootstrapper.
 */
using Presentation.Core;

namespace Presentation.Toolbars {
	public class ToolbarView : ViewBase {
		public ToolbarView(object data) : base(data) {
			InitializeToolbar();
		}

		internal static void InitializeToolbar() {
			Diagnostics2.Bootstrapper.Initialize();
		}
	}
}

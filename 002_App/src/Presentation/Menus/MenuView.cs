/*
 * Menu view on WidgetBase; construction passes data to the base, then runs the diagnostics
 * bootstrapper.
 */
using Presentation.Widgets;

namespace Presentation.Menus {
	public class MenuView : WidgetBase {
		public MenuView(object data) : base(data) {
			InitializeMenu();
		}

		internal static void InitializeMenu() {
			Diagnostics2.Bootstrapper.Initialize();
		}
	}
}

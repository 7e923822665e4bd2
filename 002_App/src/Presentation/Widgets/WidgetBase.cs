/*
 * Grid cell base for widgets whose visibility is read from the ViewState binding and changed by
 * subscribing to or unsubscribing from ViewState.WidgetVisible.
 */
using GridModel;
using States;

namespace Presentation.Widgets {
	public partial class WidgetBase : GridCell {
		public WidgetBase() : this(null) {
			InitializeWidget();
		}

		internal static void InitializeWidget() {
			Diagnostics2.Bootstrapper.Initialize();
		}

		public bool IsWidgetVisible() {
			// Comparison is by reference after the object cast, so only the very
			// ViewState.WidgetVisible object counts as visible.
			return (object)FindBinding(typeof(ViewState)) == ViewState.WidgetVisible;
		}

		public void UpdateWidgetVisibility(bool value) {
			// Nothing happens when the state already matches, so repeated calls never subscribe or
			// unsubscribe twice.
			if (value != IsWidgetVisible()) {
				if (value) {
					Subscribe(ViewState.WidgetVisible);
					return;
				}
				Unsubscribe(ViewState.WidgetVisible);
			}
		}
	}
}

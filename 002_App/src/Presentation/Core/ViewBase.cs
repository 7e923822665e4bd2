/*
 * Grid cell base for views whose visibility is read from the ViewState binding and changed by
 * subscribing to or unsubscribing from ViewState.Visible.
 */
using GridModel;
using States;

namespace Presentation.Core {
	public partial class ViewBase : GridCell {
		public ViewBase() : this(null) {
			InitializeBase();
		}

		internal static void InitializeBase() {
			Diagnostics2.Bootstrapper.Initialize();
		}

		public bool IsVisible() {
			// The cast to object makes == compare references, so this is true only when the
			// binding found is the very ViewState.Visible object.
			return (object)FindBinding(typeof(ViewState)) == ViewState.Visible;
		}

		public void UpdateVisibility(bool value) {
			// Acts only when the requested state differs from the current one, so repeated calls
			// with the same value never subscribe or unsubscribe twice.
			if (value != IsVisible()) {
				if (value) {
					Subscribe(ViewState.Visible);
					return;
				}
				Unsubscribe(ViewState.Visible);
			}
		}
	}
}

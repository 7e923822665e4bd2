/*
 * Dialog view on ViewBase; construction passes data to the base, then runs the diagnostics
 * bootstrapper.
 */
using Presentation.Core;

namespace Presentation.Dialogs {
	public class DialogView : ViewBase {
		public DialogView(object data) : base(data) {
			InitializeDialog();
		}

		internal static void InitializeDialog() {
			Diagnostics2.Bootstrapper.Initialize();
		}
	}
}

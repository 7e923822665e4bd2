namespace Presentation.Widgets {
	public partial class WidgetBase {
		/// <summary>
		/// Passes the value on to the base constructor and adds no state.
		/// </summary>
		public WidgetBase(object value) : base(value) {
		}
	}
}

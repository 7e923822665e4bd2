namespace Presentation.Core {
	public partial class ViewBase {
		/// <summary>
		/// Passes the value on to the base constructor and adds no state.
		/// </summary>
		public ViewBase(object value) : base(value) {
		}
	}
}

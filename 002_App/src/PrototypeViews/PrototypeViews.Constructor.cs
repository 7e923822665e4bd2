namespace PrototypeViews {
    public partial class PrototypeView {
        /// <summary>
        /// Parameterless, and it sets nothing.
        /// </summary>
        public PrototypeView() {
        }
    }
}

/*
 * Event arguments that wrap one object value, which handlers can both read and replace through
 * Value.
 */
namespace EventPayloads
{
    public class ObjectEventArgs : System.EventArgs
    {
        private System.Object value;
        public ObjectEventArgs(System.Object value) {
            this.value = value;
        }
        public System.Object Value {
            get {
                return value;
            }
            set {
                this.value = value;
            }
        }
    }
}

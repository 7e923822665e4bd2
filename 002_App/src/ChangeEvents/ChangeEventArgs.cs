namespace ChangeEvents
{
    /// <summary>
    /// Change payload carrying the new value, its declared type and a change kind.
    /// </summary>
    public class ChangeEventArgs : System.EventArgs
    {
        private System.Object value;
        private System.Type valueType;
        private XJ4a4M7Lyl1AUCjbDJ3.ChangeKind kind;
        public ChangeEventArgs(System.Object value, System.Type valueType) {
            // The kind starts at the enum default until SetKind is called.
            kind = default(XJ4a4M7Lyl1AUCjbDJ3.ChangeKind);
            this.value = value;
            this.valueType = valueType;
        }
        public System.Object Value {
            get {
                return value;
            }
            // Handlers may replace the value.
            set {
                this.value = value;
            }
        }
        public System.Type GetValueType() {
            return valueType;
        }
        public XJ4a4M7Lyl1AUCjbDJ3.ChangeKind GetKind() {
            return kind;
        }
        public void SetKind(XJ4a4M7Lyl1AUCjbDJ3.ChangeKind value) {
            kind = value;
        }
    }
}

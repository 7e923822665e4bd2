/*
 * Event arguments that carry a changed value, the type recorded with it and a
 * ChangeTracking.ChangeKind. Handlers can replace the value and set the kind, but the type is
 * fixed at construction.
 */
namespace ChangeEvents
{
    public class ChangeEventArgs : System.EventArgs
    {
        private System.Object value;
        private System.Type valueType;
        private ChangeTracking.ChangeKind kind;
        public ChangeEventArgs(System.Object value, System.Type valueType) {
            // The kind starts as the enum's default (zero) value until SetKind or SetStatus
            // assigns one.
            kind = default(ChangeTracking.ChangeKind);
            this.value = value;
            this.valueType = valueType;
        }
        public System.Object Value {
            get {
                return value;
            }
            set {
                this.value = value;
            }
        }
        public System.Type GetValueType() {
            return valueType;
        }
        public ChangeTracking.ChangeKind GetKind() {
            return kind;
        }
        public void SetKind(ChangeTracking.ChangeKind value) {
            kind = value;
        }
        /// <summary>
        /// GetDesiredType and GetTargetType both return the same stored type, and GetStatus and
        /// SetStatus read and write the same kind field.
        /// </summary>
        public System.Type GetDesiredType() => GetValueType();
        public System.Type GetTargetType() => GetValueType();
        public ChangeTracking.ChangeKind GetStatus() => GetKind();
        public void SetStatus(ChangeTracking.ChangeKind value) => SetKind(value);
    }
}

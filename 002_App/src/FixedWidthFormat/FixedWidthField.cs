/*
 * Describes one fixed-width field with a position, name, positive length, required flag and
 * non-null validator. FormatValue turns a value into text through the validator and pads it to
 * exactly the field length, while ParseValue optionally trims text and hands it to the validator.
 * Any failure in either method is rethrown with the field name attached.
 */
namespace FixedWidthFormat
{
    public partial class FixedWidthField : ItemStorage.FieldBase
    {
        private System.Int32 position;
        private System.String name;
        private System.Int32 length;
        private System.Boolean required;
        private Conversion.Values.IValidator validator;
        public FixedWidthField(System.Int32 position, System.String name, System.Int32 length, Conversion.Values.IValidator validator) {
            // Fields start as required, which makes ParseValue trim its input.
            required = true;
            this.position = position;
            this.name = name;
            // Going through SetLength and the Validator setter makes the constructor enforce the
            // same checks: a positive length and a non-null validator.
            SetLength(length);
            Validator = validator;
        }
        public System.Int32 GetPosition() {
            return position;
        }
        public System.String Name {
            get {
                return name;
            }
        }
        public System.Int32 GetLength() {
            return length;
        }
        public void SetLength(System.Int32 value) {
            // Zero or negative lengths are rejected, so a length of 0 throws a StoreException
            // carrying that value.
            if (value > 0) {
                length = value;
                return;
            }
            throw new App.Errors.StoreException(value);
        }
        public System.Boolean GetRequired() {
            return required;
        }
        public void SetRequired(System.Boolean value) {
            required = value;
        }
        public Conversion.Values.IValidator Validator {
            get {
                return validator;
            }
            set {
                if (value == null) {
                    throw new System.ArgumentNullException(Localization3.StringTable.GetFormatName(206470));
                }
                validator = value;
            }
        }
        public virtual System.String Describe() {
            System.String format = Localization3.StringTable.GetFormatName(206492);
            return System.String.Format(format, Name, GetLength().ToString());
        }
        public virtual System.String FormatValue(System.Object value) {
            try {
                System.String text = (System.String)Validator.ToText(value);
                if (text == null) {
                    text = System.String.Empty;
                }
                // Text longer than the field is an error, and text of exactly the field length is
                // returned unchanged.
                if (text.Length > GetLength()) {
                    throw new App.Faults.QueryException(text, GetLength());
                }
                if (text.Length >= GetLength()) {
                    return text;
                }
                // Null-supporting validators pad with spaces whatever their value type, so blank
                // output still fills the field.
                if (Validator.SupportsNull()) {
                    return text.PadRight(GetLength(), ' ');
                }
                System.Type valueType = Validator.ValueType;
                if (valueType == typeof(System.String)) {
                    return text.PadRight(GetLength(), ' ');
                }
                // Integers are zero-filled on the left, so with length 5 the text "12" becomes
                // "00012".
                if (valueType == typeof(System.Int32)) {
                    return text.PadLeft(GetLength(), '0');
                }
                // Double and Decimal text shorter than the field is rejected rather than padded.
                if (valueType == typeof(System.Double)) {
                    throw new App.Faults.QueryException(text, GetLength());
                }
                if (valueType == typeof(System.Decimal)) {
                    throw new App.Faults.QueryException(text, GetLength());
                }
                throw new InvalidValueTypeException(text, valueType);
            }
            catch (System.Exception ex) {
                // Every exception raised above, including the deliberate ones, is rewrapped with
                // the field name and the original value.
                throw new ValueFormatException(Name, value, ex);
            }
        }
        public virtual System.Object ParseValue(System.String text) {
            try {
                // Only required fields are trimmed, and null text reaches the validator unchanged.
                if (GetRequired() && text != null) {
                    text = text.Trim();
                }
                return Validator.FromString(text);
            }
            catch (System.Exception ex) {
                // The wrapped text is the trimmed form when trimming has already run.
                throw new ValueParseException(Name, text, ex);
            }
        }
    }
}

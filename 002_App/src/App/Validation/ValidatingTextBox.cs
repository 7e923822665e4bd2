using System.ComponentModel;
using System.Windows.Forms;
using Conversion.Values;

namespace App.Validation
{
    /// <summary>
    /// A text box that shows a value as text through its validator and reads the text back as a
    /// value; without a validator the text itself is the value.
    /// </summary>
    [ToolboxItem(false)]
    public class ValidatingTextBox : TextBox
    {
        private IValidator validator;

        [DefaultValue(null)]
        public IValidator Validator
        {
            get { return validator; }
            set { validator = value; }
        }

        /// <summary>
        /// The text as a value; text the validator cannot read stays a string.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value
        {
            get
            {
                if (validator == null)
                {
                    return Text;
                }
                object value;
                if (validator.CanParse(Text, out value))
                {
                    return value;
                }
                return Text;
            }
            set
            {
                if (validator == null)
                {
                    Text = value == null ? string.Empty : value.ToString();
                    return;
                }
                Text = validator.ToText(value) ?? string.Empty;
            }
        }
    }
}

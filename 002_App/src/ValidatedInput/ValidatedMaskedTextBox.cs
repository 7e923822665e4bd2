/*
 * A masked text box that can parse and reformat its text through a pluggable validator. Assigning
 * Validator moves the Changed subscription from the old validator to the new one and then runs
 * ApplyValidatorRules, an empty hook that subclasses override. Reading Value parses the text
 * through TryParseText and throws if parsing fails. Writing Value formats the value with the
 * validator, or with ToString when there is none. During validation, text that does not parse
 * cancels the event, and when ValidationEnabled is set, text that parses is rewritten in the
 * validator's form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Conversion.Values;

namespace ValidatedInput
{
    public class ValidatedMaskedTextBox : MaskedTextBox
    {
        /// <summary>
        /// Backing field for Validator, held as object and cast back in the getter.
        /// </summary>
        private object validator;

        [DefaultValue(false)]
        public bool ValidationEnabled
        {
            get;
            set;
        }

        [DefaultValue(null)]
        public IValidator Validator
        {
            get { return (IValidator)validator; }
            set
            {
                // Assigning the same instance again returns early, so the handler is not
                // subscribed twice and the rules are not reapplied.
                if (validator == (object)value) return;
                // The handler is detached from the outgoing validator so that it stops calling
                // back into this box.
                if (this.Validator != null) this.Validator.Changed -= OnValidatorChanged;
                validator = value;
                if (value != null) this.Validator.Changed += OnValidatorChanged;
                this.ApplyValidatorRules();
            }
        }

        void OnValidatorChanged(object sender, EventArgs e)
        {
            this.ApplyValidatorRules();
        }

        /// <summary>
        /// Runs after every Validator assignment, including null, and on each Changed event.
        /// </summary>
        protected virtual void ApplyValidatorRules()
        {
        }

        public bool TryParseText(out object value)
        {
            bool result;
            // With no validator, any text parses and the value is the raw Text string.
            if (Validator == null)
            {
                value = this.Text;
                result = true;
            }
            else
            {
                result = Validator.CanParse(this.Text, out value);
            }
            return result;
        }

        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public object Value
        {
            get
            {
                object parsed;
                if (TryParseText(out parsed))
                {
                    object value = parsed;
                    return value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException(Localization3.StringTable.GetFormatName(215252));
                }
            }
            set
            {
                // Without a validator, null becomes an empty string and other values use ToString,
                // so Value = 5 shows "5".
                if (Validator == null)
                {
                    if (value != null)
                    {
                        this.Text = value.ToString();
                    }
                    else
                    {
                        this.Text = "";
                    }
                    return;
                }

                // SupportsNull chooses between ToText and ToDisplayString, the same choice
                // OnValidating makes.
                if (Validator.SupportsNull())
                {
                    this.Text = (string)Validator.ToText(value);
                }
                else
                {
                    this.Text = (string)Validator.ToDisplayString(value);
                }
            }
        }

        public ValidatedMaskedTextBox()
        {
            InitializeDependencies();
            this.ValidationEnabled = false;
            this.validator = null;
        }

        private static void InitializeDependencies()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            base.OnValidating(e);
            object value;
            // Cancelling keeps focus in the control in WinForms, and the text stays as typed.
            if (!TryParseText(out value))
            {
                e.Cancel = true;
                return;
            }
            // The parsed value is written back only when validation is enabled and a validator is
            // set.
            if (ValidationEnabled)
            {
                if (Validator != null)
                {
                    if (Validator.SupportsNull())
                    {
                        this.Text = (string)Validator.ToText(value);
                    }
                    else
                    {
                        this.Text = (string)Validator.ToDisplayString(value);
                    }
                }
            }
        }
    }
}

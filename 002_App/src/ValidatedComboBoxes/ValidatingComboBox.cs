/*
 * A combo box that converts its bound value, selected item or typed text through an optional
 * IValidator before focus may leave it. TryGetValidatedValue is the shared conversion path:
 * OnValidating cancels the focus change when it fails, and the Value getter throws instead.
 * Assigning Validator moves the Changed subscription to the new validator, so ApplyValidatorRules
 * refills the items whenever it changes. OnFormat shows each item in the validator's display form.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Conversion.Values;
using Localization3;

namespace ValidatedComboBoxes
{
	public partial class ValidatingComboBox : System.Windows.Forms.ComboBox
	{
		private bool validationEnabled;
		private IValidator validator;

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnValidating(CancelEventArgs e)
		{
			base.OnValidating(e);
			System.Object obj = null;
			// Conversion is checked even when ValidationEnabled is false; only the text rewrite
			// below depends on that flag.
			if (!this.TryGetValidatedValue(out obj))
			{
				e.Cancel = true;
				return;
			}
			// Replaces what the user typed with the validator's display form of the converted
			// value.
			if (this.ValidationEnabled && this.Validator != null)
				this.Text = this.Validator.ToDisplayString(obj);
		}

		[DefaultValue(false)]
		public bool ValidationEnabled
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.validationEnabled;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.validationEnabled = value;
			}
		}

		[DefaultValue((string)null)]
		public IValidator Validator
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.validator;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Reassigning the same validator returns early, so the handler is never subscribed
				// twice.
				if (this.validator == value)
				{
					return;
				}
				// Unhooking the old validator keeps its Changed events from refilling this list
				// after it is replaced.
				if (this.validator != null)
				{
					this.validator.Changed -= this.OnValidatorChanged;
				}
				this.validator = value;
				if (this.validator != null)
				{
					this.validator.Changed += this.OnValidatorChanged;
				}
				this.ApplyValidatorRules();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnValidatorChanged(System.Object sender, EventArgs e)
		{
			this.ApplyValidatorRules();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool TryGetValidatedValue(out System.Object value)
		{
			System.Object input;
			// Order of precedence: a bound SelectedValue, then the selected item, then free text.
			// For example, with nothing selected, the typed string is what gets converted.
			if (this.SelectedValue != null)
				input = this.SelectedValue;
			else if (this.SelectedItem != null)
				input = this.SelectedItem;
			else
				input = this.Text;

			// With no validator, any input is accepted unchanged.
			if (this.Validator == null)
			{
				value = input;
				return true;
			}
			return this.Validator.CanConvertObject(input, out value);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public object Value
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				System.Object result = null;
				if (!this.TryGetValidatedValue(out result))
					throw new ArgumentOutOfRangeException(StringTable.GetFormatName(206560));
				return result;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (this.Validator == null)
				{
					if (value != null)
						this.Text = value.ToString();
					else
						this.Text = "";
				}
				else
				{
					this.Text = this.Validator.ToDisplayString(value);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void ApplyValidatorRules()
		{
			// Items are cleared first, so a null validator, or one with null Items, leaves an
			// empty list.
			this.Items.Clear();
			if (this.Validator == null)
				return;
			System.Object values = this.Validator.Items;
			if (values == null)
				return;
			foreach (System.Object item in (IEnumerable)values)
			{
				this.Items.Add(item);
			}
			// The validator's IsUpdating flag picks a fixed list instead of an editable box.
			if (this.Validator.IsUpdating)
				this.DropDownStyle = ComboBoxStyle.DropDownList;
			else
				this.DropDownStyle = ComboBoxStyle.DropDown;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnFormat(ListControlConvertEventArgs e)
		{
			base.OnFormat(e);
			// Only string formatting is replaced; other desired types keep the base result.
			if (e.DesiredType == typeof(string) && this.Validator != null)
				e.Value = this.Validator.ToDisplayString(e.ListItem);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ValidatingComboBox()
		{
			this.validator       = null;
			this.validationEnabled       = false;
			this.InitializeComponent();
		}
	}
}

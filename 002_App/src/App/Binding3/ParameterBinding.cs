using System;
using System.Globalization;
using Design.Converters;
using Conversion.Values;

namespace App.Binding3
{
  /// <summary>
  /// A binding.
  /// </summary>
  public class ParameterBinding
  {
    object validator;
    private Type type;
    private string name;
    private object value;
    private object initialValue;

    /// <summary>
    /// Creates a new binding.
    /// </summary>
    /// <param name="type">The validator type.</param>
    /// <param name="name">The validator name.</param>
    /// <param name="value">The value.</param>
    public ParameterBinding(Type type, string name, object value)
    {
      // The validator is created once per binding for the given type, and its culture is fixed to
      // invariant so the display text does not vary with the machine's regional settings.
      this.validator = new ValueTypeConverter(type);
      ((IValidator)this.validator).Culture = CultureInfo.InvariantCulture;
      this.name = name;
      this.value = value;
      // The starting value is the constructor value, so a new binding never reports a change until
      // Value is set.
      this.initialValue = value;
      this.type = type;
    }

    /// <summary>
    /// Gets the validator.
    /// </summary>
    public IValidator Validator
    {
      get { return (IValidator)this.validator; }
    }

    /// <summary>
    /// Gets the validator type.
    /// </summary>
    public Type Type
    {
      get { return this.type; }
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    public string Name
    {
      get { return (string)this.name; }
    }

    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    public object Value
    {
      get { return this.value; }
      set { this.value = value; }
    }

    public object GetInitialValue()
    {
      return this.initialValue;
    }

    public void SetInitialValue(object initialValue)
    {
      this.initialValue = initialValue;
    }

    public bool HasChanged()
    {
      bool hasChanged = default(bool);
      hasChanged = false;
      // Reference equality or Equals on value decides the result; both null counts as unchanged,
      // and a null initial value with a non-null value counts as changed.
      if ((this.value != null && !this.value.Equals(this.initialValue))
        || (this.initialValue != null && this.value == null))
      {
        hasChanged = true;
      }
      else
      {
        hasChanged = false;
      }
      return hasChanged;
    }

    public void CommitValue()
    {
      // After committing, HasChanged returns false until Value is set again.
      this.initialValue = this.value;
    }

    public void RevertValue()
    {
      this.value = this.initialValue;
    }

    /// <inheritdoc />
    public override string ToString()
    {
      // Formats the current value, not the initial one.
      return "Validator: " + this.Name + "\nValue: " + (string)this.Validator.ToDisplayString(this.Value);
    }
  }
}

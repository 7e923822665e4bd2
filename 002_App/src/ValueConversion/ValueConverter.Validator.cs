using System;
using Conversion.Values;

namespace ValueConversion
{
    /// <summary>
    /// The validator interface under its own member names, each joined to the member of this
    /// class that does the same job; and the constructor with the value type that subclasses call.
    /// </summary>
    public partial class ValueConverter
    {
        public ValueConverter(Type valueType)
        {
            // The defaults the properties declare.
            isEnabled = true;
            text = "";
            label = "";
            allowsEditing = true;
            ValueType = valueType;
        }

        bool IValidator.IsValidString(string text) => MatchesDefaultValue(text);
        object IValidator.ToValue(object obj) => ConvertToValue(obj);
        object IValidator.ConvertTo(object value, Type type) => ConvertToType(value, type);
        string IValidator.ToDisplayString(object value) => GetDisplayString(value);
        object IValidator.FromString(string text) => ConvertFromString2(text);
        bool IValidator.SupportsNull() => IsNullableType();
        string IValidator.ToText(object value) => ConvertToString(value);
        bool IValidator.IsDefault(object value) => ContainsItem(value);
        bool IValidator.CanConvertObject(object obj) => TryConvertValue(obj);
        bool IValidator.CanConvertObject(object obj, out object value) => TryConvertValue(obj, out value);
        bool IValidator.CanParse(string text) => TryConvertString(text);
        bool IValidator.CanParse(string text, out object value) => TryConvertString(text, out value);
        object IValidator.DefaultValue => DefaultInstance;
        bool IValidator.IsValid(object value) => IsAssignableValue(value);
        object IValidator.FromIndex(int index) => ItemAt(index);
        int IValidator.IndexOf(object value) => IndexOfItem(value);
    }
}

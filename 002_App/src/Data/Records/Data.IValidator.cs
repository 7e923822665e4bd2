namespace Conversion.Values
{
    public interface IValidator
    {
        bool IsValidString(string text);
        object ToValue(object obj);
        object ConvertTo(object value, System.Type type);
        string ToDisplayString(object value);
        object FromString(string text);
        bool SupportsNull();
        string ToText(object value);
        bool IsDefault(object value);
        bool CanConvertObject(object obj);
        /// <summary>
        /// These are try-style overloads. Every implementation must assign the out value on every
        /// return path, including when it returns false.
        /// </summary>
        bool CanConvertObject(object obj, out object value);
        bool CanParse(string text);
        bool CanParse(string text, out object value);
        System.Type ValueType { get; }
        event global::Conversion.Events.ConversionHandler ConvertingObjectToValue;
        event global::Conversion.Events.ConversionHandler ConvertingValueToObject;
        event global::Conversion.Events.ConversionHandler ConvertingValueToDisplayString;
        object DefaultValue { get; }
        bool IsValid(object value);
        object FromIndex(int index);
        int IndexOf(object value);
        event System.EventHandler Changed;
        System.Globalization.CultureInfo Culture { get; set; }
        /// <summary>
        /// The standard values offered for choice, and whether only they are allowed.
        /// </summary>
        System.Collections.ICollection Items { get; }
        bool IsUpdating { get; }
    }
}

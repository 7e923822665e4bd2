/*
 * Converts the four numeric types double, float, int and decimal to and from strings, using a
 * configurable format string for output and configurable NumberStyles for input. Only string
 * conversions are handled here; every other conversion and each standard-value, property and
 * instance query goes to the framework converter obtained for the base type. Setting BaseType both
 * validates the type and replaces that inner converter, so the two stay paired. Culture-dependent
 * work picks a culture through ResolveCulture and hands its NumberFormat to static parse and
 * format helpers.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;


namespace NumericConverters
{
    public class NumericTypeConverter : TypeConverter
    {
        /// <summary>
        /// The converter that receives every call this class does not handle itself. The delegating
        /// members call it directly, so it must not be null.
        /// </summary>
        private TypeConverter innerConverter;

        private Type baseType;

        /// <summary>
        /// Passed to ToString for each numeric type. A null value makes ToString use the general
        /// "G" format.
        /// </summary>
        private string formatString;

        /// <summary>
        /// Applied only when parsing strings, never when formatting.
        /// </summary>
        private NumberStyles numberStyles;

        public NumericTypeConverter(Type baseType)
        {
            // Runs before any field is set, so the string table lookups below happen after it.
            Diagnostics2.Bootstrapper.Initialize();
            // The default format comes from a string table lookup. It is set before BaseType, so
            // the setter's check can throw without this constructor having skipped the assignment.
            formatString = Localization3.StringTable.GetFormatName(214522);
            numberStyles = NumberStyles.Number;
            BaseType = baseType;
        }

        /// <summary>A null format keeps the default one.</summary>
        public NumericTypeConverter(Type baseType, string format) : this(baseType)
        {
            // A null argument leaves the table default from the chained constructor in place
            // instead of clearing it.
            if (format != null)
                formatString = format;
        }

        public TypeConverter InnerConverter {
            get
            {
                return innerConverter;
            }
            set
            {
                // A later BaseType assignment overwrites whatever is set here.
                innerConverter = value;
            }
        }

        public Type BaseType {
            get
            {
                return baseType;
            }
            set
            {
                // The check runs before any field changes. For example, typeof(long) throws and
                // leaves the previous type and inner converter intact.
                if (value != typeof(double) && value != typeof(float) && value != typeof(int) && value 
                    != typeof(decimal)) {
                    throw new ArgumentException(Localization3.StringTable.GetFormatName(214528), Localization3.StringTable.GetFormatName(214568
                        ));
                }
                // The inner converter is looked up again for each accepted type.
                innerConverter = TypeDescriptor.GetConverter(value);
                baseType = value;
            }
        }

        public string FormatString {
            get
            {
                return formatString;
            }
            set
            {
                formatString = value;
            }
        }

        public NumberStyles NumberStyles {
            get
            {
                return numberStyles;
            }
            set
            {
                numberStyles = value;
            }
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Strings are accepted for every base type, even where the inner converter would
            // refuse them.
            return sourceType == typeof(string) || innerConverter.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || innerConverter.CanConvertTo(context, destinationType);
        }

        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
        {
            return innerConverter.CreateInstance(context, propertyValues);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object 
            value)
        {
            object result;
            // The exact runtime type is compared, so null and non-string values fall through to
            // the inner converter.
            if (value != null && value.GetType() == typeof(string)) {
                if (BaseType == typeof(double)) {
                    // For example, with NumberStyles.Number and an en-US culture, "1,234.5"
                    // becomes 1234.5, because that style allows group separators, a decimal point,
                    // white space and a sign.
                    result = ParseDouble((string)value, NumberStyles, ResolveCulture(culture).NumberFormat);
                }
                else {
                    if (BaseType == typeof(int)) {
                        result = ParseInt32((string)value, NumberStyles, 
                            ResolveCulture(culture).NumberFormat);
                    }
                    else {
                        if (BaseType == typeof(float)) {
                            result = ParseSingle((string)value, NumberStyles
                                , ResolveCulture(culture).NumberFormat);
                        }
                        else {
                            if (BaseType == typeof(decimal)) {
                                result = ParseDecimal((string)value, NumberStyles
                                    , ResolveCulture(culture).NumberFormat);
                            }
                            else {
                                // Reached only when BaseType is none of the four types, which the
                                // setter does not allow.
                                throw new ArgumentException(Localization3.StringTable.GetFormatName(214588));
                            }
                        }
                    }
                }
            }
            else {
                result = innerConverter.ConvertFrom(context, culture, value);
            }
            return result;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value
            , Type destinationType)
        {
            object result;
            // A null value, or any destination other than string, goes to the inner converter.
            if (destinationType == typeof(string) && value != null) {
                if (BaseType == typeof(decimal)) {
                    // The cast unboxes, so the value must be boxed as exactly the base type. A
                    // boxed int with BaseType decimal throws InvalidCastException.
                    result = FormatDecimal((decimal)value, FormatString, ResolveCulture(culture).NumberFormat);
                }
                else {
                    if (BaseType == typeof(int)) {
                        result = FormatInt32((int)value, FormatString, ResolveCulture(culture).NumberFormat);
                    }
                    else {
                        if (BaseType == typeof(double)) {
                            // For example, with FormatString "N2" and an en-US culture, 1234.5
                            // becomes "1,234.50".
                            result = FormatDouble((double)value, FormatString, ResolveCulture(culture).NumberFormat);
                        }
                        else {
                            if (BaseType == typeof(float)) {
                                result = FormatSingle((float)value, FormatString, ResolveCulture(culture).NumberFormat);
                            }
                            else {
                                result = innerConverter.ConvertTo(context, culture, value, destinationType);
                            }
                        }
                    }
                }
            }
            else {
                result = innerConverter.ConvertTo(context, culture, value, destinationType);
            }
            return result;
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return innerConverter.GetCreateInstanceSupported(context);
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext
             context, object value, Attribute[] attributes)
        {
            return innerConverter.GetProperties(context, value
                , attributes);
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return innerConverter.GetPropertiesSupported(context);
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext
             context)
        {
            return innerConverter.GetStandardValues
                (context);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return innerConverter.GetStandardValuesExclusive(context);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return innerConverter.GetStandardValuesSupported(context);
        }

        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            bool valid;
            // Validity of a string is decided by actually parsing it with the current culture,
            // whatever culture the caller uses. The parsed value is discarded.
            if (value != null && value.GetType() == typeof(string)) {
                try {
                    ConvertFrom(context, CultureInfo.CurrentCulture, value);
                    valid = true;
                }
                catch (Exception) {
                    // Any failure counts as invalid, whether the text is malformed, out of range
                    // or null-related.
                    valid = false;
                }
            }
            else {
                valid = innerConverter.IsValid(context, value);
            }
            return valid;
        }

        /// <summary>
        /// Both ConvertFrom and ConvertTo pass null when no culture is given, so this keeps
        /// culture-sensitive parsing on the current culture.
        /// </summary>
        private CultureInfo ResolveCulture(CultureInfo culture)
        {
            if (culture == null) {
                return CultureInfo.CurrentCulture;
            }
            else {
                return culture;
            }
        }

        /// <summary>
        /// The text, styles and provider pass straight to double.Parse. Text that is not a string
        /// throws InvalidCastException, and malformed text throws FormatException.
        /// </summary>
        public static double ParseDouble(object text, NumberStyles styles, object provider)
        {
            return double.Parse((string)text, styles, (IFormatProvider)provider);
        }

        public static float ParseSingle(object text, NumberStyles styles, object provider)
        {
            return float.Parse((string)text, styles, (IFormatProvider)provider);
        }

        public static decimal ParseDecimal(object text, NumberStyles styles, object provider)
        {
            return decimal.Parse((string)text, styles, (IFormatProvider)provider);
        }

        public static int ParseInt32(object text, NumberStyles styles, object provider)
        {
            // Overflow, such as "3000000000", throws OverflowException, because the value is
            // outside the range of int.
            return int.Parse((string)text, styles, (IFormatProvider)provider);
        }

        public static string FormatDouble(double value, object format, object provider)
        {
            // The format and provider are cast from object, so a NumberFormatInfo or CultureInfo
            // both work as the provider.
            return value.ToString((string)format, (IFormatProvider)provider);
        }

        public static string FormatSingle(float value, object format, object provider)
        {
            return value.ToString((string)format, (IFormatProvider)provider);
        }

        public static string FormatDecimal(decimal value, object format, object provider)
        {
            return value.ToString((string)format, (IFormatProvider)provider);
        }

        public static string FormatInt32(int value, object format, object provider)
        {
            return value.ToString((string)format, (IFormatProvider)provider);
        }
    }
}

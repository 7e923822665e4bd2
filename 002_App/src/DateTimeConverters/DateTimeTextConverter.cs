/*
 * Converts between DateTime values and text, formatting output with one configurable format string
 * and parsing input either leniently or against a fixed list of exact formats, both under a
 * DateTimeStyles setting. Any request that does not involve string text, and every other
 * TypeConverter member, is passed to an inner converter, by default the one TypeDescriptor
 * supplies for DateTime. Culture-dependent steps use the supplied culture, or the current culture
 * when none is given. IsValid calls ConvertFrom, so both share the same parsing rules.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using Localization3;

namespace DateTimeConverters
{
    public class DateTimeTextConverter : TypeConverter
    {
        /// <summary>
        /// Handles all non-string conversions and the delegated members; replacing it through
        /// InnerConverter changes all of that behaviour at once.
        /// </summary>
        private TypeConverter innerConverter = TypeDescriptor.GetConverter(typeof(DateTime));

        /// <summary>
        /// Applied to both Parse and ParseExact, so surrounding and inner spaces in the input are
        /// tolerated.
        /// </summary>
        private DateTimeStyles styles = DateTimeStyles.AllowWhiteSpaces;

        /// <summary>
        /// Used only by ConvertTo when producing text; it plays no part in parsing.
        /// </summary>
        private string format = StringTable.GetFormatName(218788);

        /// <summary>
        /// Null selects lenient DateTime.Parse in ConvertFrom; a non-null array requires the input
        /// to match one of its entries exactly.
        /// </summary>
        private string[] formats = null;

        public DateTimeTextConverter()
        {
        }

        public DateTimeTextConverter(string format)
        {
            this.format = format;
        }

        /// <summary>
        /// Text produced by ConvertTo parses back under exact parsing only if formats contains an
        /// entry that matches format.
        /// </summary>
        public DateTimeTextConverter(string format, string[] formats)
        {
            this.formats = formats;
            this.format = format;
        }

        public DateTimeTextConverter(string format, string[] formats, DateTimeStyles styles)
        {
            this.formats = formats;
            this.format = format;
            this.styles = styles;
        }

        public TypeConverter InnerConverter
        {
            get { return innerConverter; }
            set { innerConverter = value; }
        }

        public DateTimeStyles Styles
        {
            get { return styles; }
            set { styles = value; }
        }

        public string Format
        {
            get { return format; }
            set { format = value; }
        }

        public string[] Formats
        {
            get { return formats; }
            set { formats = value; }
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Strings are always accepted; the answer for other source types comes from the inner
            // converter.
            if (sourceType != typeof(string))
            {
                return innerConverter.CanConvertFrom(context, sourceType);
            }
            return true;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType != typeof(string))
            {
                return innerConverter.CanConvertTo(context, destinationType);
            }
            return true;
        }

        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
        {
            return innerConverter.CreateInstance(context, propertyValues);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Null input and non-string input skip the local parsing and go to the inner
            // converter.
            if (value == null || value.GetType() != typeof(string))
            {
                return innerConverter.ConvertFrom(context, culture, value);
            }
            if (formats == null)
            {
                return DateTime.Parse((string)value, ResolveCulture(culture).DateTimeFormat, styles);
            }
            // ParseExact tries the entries in order and throws FormatException when none of them
            // matches the whole input.
            return DateTime.ParseExact((string)value, formats, ResolveCulture(culture).DateTimeFormat, styles);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A null value goes to the inner converter even when the destination is string, so the
            // cast below never sees null.
            if (destinationType != typeof(string) || value == null)
            {
                return innerConverter.ConvertTo(context, culture, value, destinationType);
            }
            // Throws InvalidCastException if the value is not a DateTime, for example a string
            // passed in for formatting.
            DateTime dateTime = (DateTime)value;
            return dateTime.ToString(format, ResolveCulture(culture).DateTimeFormat);
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return innerConverter.GetCreateInstanceSupported(context);
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            return innerConverter.GetProperties(context, value, attributes);
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return innerConverter.GetPropertiesSupported(context);
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return innerConverter.GetStandardValues(context);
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
            if (value == null || value.GetType() != typeof(string))
            {
                return innerConverter.IsValid(context, value);
            }
            // Any exception from ConvertFrom becomes false; the check always uses the current
            // culture, because this method has no culture parameter.
            try
            {
                ConvertFrom(context, CultureInfo.CurrentCulture, value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A null culture falls back to CurrentCulture, so parsing and formatting then depend on
        /// the calling thread's culture.
        /// </summary>
        private CultureInfo ResolveCulture(CultureInfo culture)
        {
            if (culture != null)
            {
                return culture;
            }
            return CultureInfo.CurrentCulture;
        }
    }
}

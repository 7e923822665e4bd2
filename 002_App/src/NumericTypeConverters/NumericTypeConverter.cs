/*
 * Converts between strings and double, float or decimal values for the component model. String
 * input and output are handled here with culture-aware parsing and formatting, and every other
 * conversion and query goes to the standard converter of the chosen numeric type. Setting the base
 * type, which the constructor also does, checks the type and replaces that inner converter, so the
 * two stay matched. Parsing can strip a percent sign and divide by one hundred, and formatting
 * applies the stored format string with the resolved culture's number format. The static helpers
 * take object arguments and cast them, so callers must pass a string and a format provider.
 */
namespace NumericTypeConverters
{
  using System;
  using System.Collections;
  using System.ComponentModel;
  using System.Globalization;

	public class NumericTypeConverter : TypeConverter
	{
		/// <summary>
		/// Standard converter for the base type. Every non-string conversion and every properties,
		/// instance or standard-values query is forwarded to it.
		/// </summary>
		private TypeConverter innerConverter;

		private Type baseType;

		private string formatString;

		private bool allowPercentParsing;

		/// <summary>
		/// Styles passed to each Parse call. The default NumberStyles.Number allows a sign,
		/// thousands separators and a decimal point, but no currency symbol.
		/// </summary>
		private NumberStyles parseStyles;

		/// <summary>
		/// Defaults are set before BaseType, because its setter checks the type and builds the
		/// inner converter. An unsupported type makes the constructor throw.
		/// </summary>
		public NumericTypeConverter(Type type)
		{
			formatString = Localization3.StringTable.GetFormatName(209160);
			allowPercentParsing = true;
			parseStyles = NumberStyles.Number;
			BaseType = type;
		}

		public TypeConverter InnerConverter
		{
			get
			{
				return innerConverter;
			}
			set
			{
				innerConverter = value;
			}
		}

		public Type BaseType
		{
			get
			{
				return baseType;
			}
			set
			{
				// Only double, float and decimal are accepted. Any other type throws before either
				// field changes.
				if (value != typeof(double) && value != typeof(float) && value != typeof(decimal))
				{
					throw new ArgumentException(Localization3.StringTable.GetFormatName(209166), Localization3.StringTable.GetFormatName(209206));
				}
				innerConverter = TypeDescriptor.GetConverter(value);
				baseType = value;
			}
		}

		public string FormatString
		{
			get
			{
				return formatString;
			}
			set
			{
				formatString = value;
			}
		}

		public bool AllowPercentParsing
		{
			get
			{
				return allowPercentParsing;
			}
			set
			{
				allowPercentParsing = value;
			}
		}

		public NumberStyles ParseStyles
		{
			get
			{
				return parseStyles;
			}
			set
			{
				parseStyles = value;
			}
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Strings are always accepted because this class parses them itself. Other source
			// types depend on the inner converter.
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
			// Null and non-string inputs go to the inner converter. A string is parsed by the
			// helper for BaseType, using the given culture or, if none is given, the current one.
			if (value == null || value.GetType() != typeof(string))
			{
				return innerConverter.ConvertFrom(context, culture, value);
			}
			if (BaseType == typeof(double))
			{
				return ParseDouble((string)value, ParseStyles, ResolveCulture(culture).NumberFormat, AllowPercentParsing);
			}
			if (BaseType == typeof(decimal))
			{
				return ParseDecimal((string)value, ParseStyles, ResolveCulture(culture).NumberFormat, AllowPercentParsing);
			}
			if (BaseType == typeof(float))
			{
				return ParseSingle((string)value, ParseStyles, ResolveCulture(culture).NumberFormat, AllowPercentParsing);
			}
			throw new ArgumentException(Localization3.StringTable.GetFormatName(209226));
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// Only a non-null value bound for string is formatted here. The value must be boxed as
			// exactly BaseType, because an unboxing cast to a different numeric type throws
			// InvalidCastException.
			if (destinationType != typeof(string) || value == null)
			{
				return innerConverter.ConvertTo(context, culture, value, destinationType);
			}
			if (BaseType == typeof(double))
			{
				return FormatDouble((double)value, FormatString, ResolveCulture(culture).NumberFormat);
			}
			if (BaseType == typeof(decimal))
			{
				return FormatDecimal((decimal)value, FormatString, ResolveCulture(culture).NumberFormat);
			}
			if (BaseType == typeof(float))
			{
				return FormatSingle((float)value, FormatString, ResolveCulture(culture).NumberFormat);
			}
			return innerConverter.ConvertTo(context, culture, value, destinationType);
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
			// A string counts as valid when parsing it with the current culture throws nothing.
			// Any exception, such as FormatException or OverflowException, yields false.
			if (value == null || value.GetType() != typeof(string))
			{
				return innerConverter.IsValid(context, value);
			}
			bool valid;
			try
			{
				ConvertFrom(context, CultureInfo.CurrentCulture, value);
				valid = true;
			}
			catch (Exception)
			{
				valid = false;
			}
			return valid;
		}

		private CultureInfo ResolveCulture(CultureInfo culture)
		{
			if (culture != null)
			{
				return culture;
			}
			return CultureInfo.CurrentCulture;
		}

		/// <summary>
		/// Looks up PercentSymbol in the provider's NumberFormatInfo, or in the current culture's
		/// when no provider is given, and reports whether the text contains it. The casts throw if
		/// text is not a string or if the provider returns no NumberFormatInfo.
		/// </summary>
		public static bool ContainsPercentSign(object text, object formatProvider)
		{
			NumberFormatInfo numberFormat;
			if (formatProvider != null)
			{
				numberFormat = (NumberFormatInfo)((IFormatProvider)formatProvider).GetFormat(typeof(NumberFormatInfo));
			}
			else
			{
				numberFormat = CultureInfo.CurrentCulture.NumberFormat;
			}
			return ((string)text).IndexOf(numberFormat.PercentSymbol) != -1;
		}

		public static double ParseDouble(object text, NumberStyles styles, object formatProvider, bool allowPercent)
		{
			// When the percent symbol is present, a string from the table is removed before
			// parsing and the result is divided by 100. For example, if the removal leaves 12.5,
			// the result is 0.125.
			if (ContainsPercentSign(text, formatProvider))
			{
				return double.Parse(((string)text).Replace(Localization3.StringTable.GetFormatName(209266), ""), styles, (IFormatProvider)formatProvider) / 100d;
			}
			if (!allowPercent)
			{
				return double.Parse((string)text, styles, (IFormatProvider)formatProvider);
			}
			return double.Parse((string)text, styles, (IFormatProvider)formatProvider) / 100d;
		}

		public static float ParseSingle(object text, NumberStyles styles, object formatProvider, bool allowPercent)
		{
			// Takes the same steps as ParseDouble but uses float arithmetic, so the division by
			// 100f can lose precision for long inputs.
			if (ContainsPercentSign(text, formatProvider))
			{
				return float.Parse(((string)text).Replace(Localization3.StringTable.GetFormatName(209272), ""), styles, (IFormatProvider)formatProvider) / 100f;
			}
			if (!allowPercent)
			{
				return float.Parse((string)text, styles, (IFormatProvider)formatProvider);
			}
			return float.Parse((string)text, styles, (IFormatProvider)formatProvider) / 100f;
		}

		public static decimal ParseDecimal(object text, NumberStyles styles, object formatProvider, bool allowPercent)
		{
			// Dividing by 100.0m stays in decimal, so 12.5 becomes exactly 0.125 with no binary
			// rounding.
			if (ContainsPercentSign(text, formatProvider))
			{
				return decimal.Parse(((string)text).Replace(Localization3.StringTable.GetFormatName(209278), ""), styles, (IFormatProvider)formatProvider) / 100.0m;
			}
			if (!allowPercent)
			{
				return decimal.Parse((string)text, styles, (IFormatProvider)formatProvider);
			}
			return decimal.Parse((string)text, styles, (IFormatProvider)formatProvider) / 100.0m;
		}

		public static string FormatDouble(double value, object format, object formatProvider)
		{
			// Formats with the given format string and provider. A null or empty format gives the
			// general format of the type.
			return value.ToString((string)format, (IFormatProvider)formatProvider);
		}

		public static string FormatSingle(float value, object format, object formatProvider)
		{
			return value.ToString((string)format, (IFormatProvider)formatProvider);
		}

		public static string FormatDecimal(decimal value, object format, object formatProvider)
		{
			return value.ToString((string)format, (IFormatProvider)formatProvider);
		}
	}
}

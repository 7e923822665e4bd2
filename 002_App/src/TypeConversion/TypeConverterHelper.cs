/*
 * Builds validators that convert text to and from typed values, and maps the attribute-marked
 * public properties of a type to a dictionary of fixed-width fields, one per property that has a
 * FieldAttribute. GetPropertyDescriptors reads each property's FieldAttribute and FormatAttribute
 * and calls ConvertValue to make the property's validator. ConvertValue removes any Nullable
 * wrapper, and BuildTypeConverter picks a converter for the resulting type. KeyValueAttribute and
 * PayloadAttribute entries then feed a ValueBinder or the validator's Items collection. Most
 * members are thin one-line wrappers that cast their object arguments and forward to a property or
 * method.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using ItemStorage;
using Conversion.Values;
using ValueConversion;
using Design.Converters;
using KeyValueConfig;
using NumericConverters;
using App.Binding2;
using TaggedValues;
using Diagnostics2;
using DateTimeConverters;
using FixedWidthFormat;
using Localization3;

namespace TypeConversion
{
    public partial class TypeConverterHelper
    {
		/// <summary>
		/// Returns a ValueTypeConverter for the type, using the culture from the attribute, which
		/// must be a FormatAttribute, since UnwrapValue casts to it and then calls a method on it.
		/// Text and Label start empty. IsEnabled records whether the requested type was Nullable,
		/// so int? gives an int converter with IsEnabled true, and plain int gives false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IValidator ConvertValue(Type type, object attribute)
        {
            bool isNullable;
            // The converter is built for the underlying type, because BuildTypeConverter only
            // recognises the non-nullable types.
            type = UnwrapNullable(type, out isNullable);
            TypeConverter converter = (TypeConverter)CreateTypeConverter(type, attribute);
            ValueTypeConverter result = new ValueTypeConverter(type, converter);
            // The result is cast to ValueConverter by each setter, so this and the following calls
            // assume ValueTypeConverter can be used as one.
            SetCulture(result, UnwrapValue(attribute));
            SetTextValue(result, "");
            SetDisplayName(result, "");
            SetFlag(result, isNullable);
            return result;
        }

		/// <summary>
		/// For a closed Nullable&lt;T&gt; this returns T and sets isNullable. Any other type,
		/// including non-generic types and other generic types such as List&lt;int&gt;, is returned
		/// unchanged with isNullable false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static Type UnwrapNullable(Type type, out bool isNullable)
        {
            if (!type.IsGenericType || !(type.GetGenericTypeDefinition() == typeof(Nullable<>)))
            {
                isNullable = false;
                return type;
            }
            isNullable = true;
            return GetUnderlyingType(type);
        }

		/// <summary>
		/// Handles exactly string, int, double, decimal and DateTime. Any other type throws
		/// UnsupportedTypeException, so a long or enum property fails here. For double, decimal and
		/// DateTime the attribute must be a FormatAttribute, because its label or short date
		/// pattern is read from it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static TypeConverter BuildTypeConverter(Type type, object attribute)
        {
            if (type == typeof(string))
            {
                return new StringConverter();
            }
            if (type == typeof(int))
            {
                return new Int32Converter();
            }
            if (type == typeof(double))
            {
                // The numeric converter receives the label text from the attribute, and decimal
                // uses the same constructor below.
                return new NumericTypeConverter(typeof(double), (string)GetStringValue(attribute));
            }
            if (type == typeof(decimal))
            {
                return new NumericTypeConverter(typeof(decimal), (string)GetStringValue(attribute));
            }
            if (type == typeof(DateTime))
            {
                // The short date pattern is read twice and passed both as the main pattern and as
                // the single entry of the pattern array.
                object pattern = GetObjectValue(attribute);
                string[] patterns = new string[1];
                patterns[0] = (string)GetObjectValue(attribute);
                return new DateTimeTextConverter((string)pattern, patterns);
            }
            throw new UnsupportedTypeException(type);
        }

		/// <summary>
		/// Only properties carrying a FieldAttribute produce an entry. The first FieldAttribute and
		/// FormatAttribute found are used, and later ones are ignored. Each entry is keyed by the
		/// field's index, offset and property name, and carries the property's validator. Attribute
		/// lookups pass true, so attributes inherited from base declarations count too.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static NamedItemDictionary GetPropertyDescriptors(Type type)
        {
            NamedItemDictionary result = new NamedItemDictionary();
            PropertyInfo[] properties = type.GetProperties(BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public);

            foreach (PropertyInfo property in properties)
            {
                FieldAttribute field = null;
                FormatAttribute format = null;

                // GetCustomAttributes returns an empty array, not null, when nothing matches, so
                // the Length checks below are enough.
                object[] attributes = (object[])GetCustomAttributes3(property, typeof(FieldAttribute), true);
                if (attributes.Length > 0)
                {
                    field = (FieldAttribute)attributes[0];
                }

                attributes = (object[])GetCustomAttributes3(property, typeof(FormatAttribute), true);
                if (attributes.Length > 0)
                {
                    format = (FormatAttribute)attributes[0];
                }

                object[] keyValues = (object[])GetCustomAttributes3(property, typeof(KeyValueAttribute), true);
                object[] payloads = (object[])GetCustomAttributes3(property, typeof(PayloadAttribute), true);

                // The key-value and payload attributes above are read before this check, but they
                // are only used for properties that pass it.
                if (field == null)
                {
                    continue;
                }

                // A property without a FormatAttribute gets a default-constructed one, because
                // ConvertValue needs a FormatAttribute to read the culture from.
                if (format == null)
                {
                    format = new FormatAttribute();
                }

                // A property type that BuildTypeConverter does not handle throws here and stops
                // the whole mapping, not just this property.
                IValidator validator = (IValidator)ConvertObject(GetPropertyType(property), format);
                FixedWidthField fixedField = new FixedWidthField(GetIndex(field), (string)GetMemberName(property), GetOffset(field), validator);
                // The field's required state comes from the format's ReadEnabled value.
                SetVisible(fixedField, IsDefaultValue(format));
                AddAttribute(result, fixedField);

                // Each KeyValueAttribute adds one pair: its value, converted by the property's
                // validator, goes into SourceList, and its key goes into DisplayList at the same
                // index. For example, two attributes give two-element lists that line up by
                // position.
                if (keyValues.Length > 0)
                {
                    ValueBinder binder = new ValueBinder();
                    object[] values = new object[keyValues.Length];
                    object[] keys = new object[keyValues.Length];
                    for (int index = 0; index < keyValues.Length; index++)
                    {
                        // ToValue runs the attribute's value through the validator, so the value
                        // must be convertible to the property's type.
                        values[index] = GetValueOf(validator, GetDefaultValue((KeyValueAttribute)keyValues[index]));
                        keys[index] = GetAttributeValue((KeyValueAttribute)keyValues[index]);
                    }
                    SetReadOnly(binder, false);
                    AddRange(binder, values);
                    AppendRange(binder, keys);
                    AddType(binder, typeof(string));
                    AddProperty(binder, validator);
                }

                // Payload values are gathered in declaration order and assigned to the validator's
                // Items, and then IsUpdating is set to true.
                if (payloads.Length > 0)
                {
                    object[] items = new object[payloads.Length];
                    for (int index = 0; index < payloads.Length; index++)
                    {
                        items[index] = ResolveValue((PayloadAttribute)payloads[index]);
                    }
                    CopyTo(validator, items);
                    SetDirty(validator, true);
                }
            }

            return result;
        }

		/// <summary>
		/// Returns the character as a one-character string, prefixed with a string from StringTable
		/// for the characters listed in the switch. For example, 'a' gives "a", and '+' gives that
		/// prefix followed by "+".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string EscapeChar(char value)
        {
            // The null character maps to an empty string rather than a one-character string.
            if (value == '\0')
            {
                return string.Empty;
            }
            switch (value)
            {
                case '$':
                case '(':
                case ')':
                case '*':
                case '+':
                case '?':
                case '[':
                case '\\':
                case '^':
                case '{':
                case '|':
                    return (string)ConcatStrings(StringTable.GetFormatName(218738), value);
                default:
                    return value.ToString();
            }
        }

		/// <summary>
		/// Runs the bootstrapper initialisation each time an instance is constructed, and then
		/// passes the instance to RegisterInstance.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public TypeConverterHelper()
		{
			Initialize();
			RegisterInstance(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateTypeConverter(System.Type type, object attribute) {
			return BuildTypeConverter(type, attribute);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object UnwrapValue(object a) => ((FormatAttribute)a).ReadCulture();

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCulture(object a, object b) => ((ValueConverter)a).Culture = (CultureInfo)b;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetTextValue(object a, object b) => ((ValueConverter)a).Text = (string)b;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetDisplayName(object a, object b) => ((ValueConverter)a).Label = (string)b;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFlag(object a, bool b) => ((ValueConverter)a).IsEnabled = b;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Type GetUnderlyingType(System.Type type) {
			return Nullable.GetUnderlyingType(type);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetStringValue(object a) => ((FormatAttribute)a).ReadLabel();

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetObjectValue(object a) => ((FormatAttribute)a).ReadShortDatePattern();

		/// <summary>
		/// Casts the first argument to MemberInfo, so a PropertyInfo works, and returns the
		/// object[] from GetCustomAttributes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCustomAttributes3(object a, Type b, bool c) => ((MemberInfo)a).GetCustomAttributes(b, c);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Type GetPropertyType(object a) => ((PropertyInfo)a).PropertyType;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConvertObject(Type type, object attribute) {
			return ConvertValue(type, attribute);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetIndex(object a) => ((FieldAttribute)a).ReadIndex();

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMemberName(object a) => ((MemberInfo)a).Name;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetOffset(object a) => ((FieldAttribute)a).ReadOffset();

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsDefaultValue(object a) => ((FormatAttribute)a).ReadEnabled();

		/// <summary>
		/// The bool is forwarded to SetRequired on the field.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetVisible(object a, bool b) => ((FixedWidthField)a).SetRequired(b);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddAttribute(object a, object b) => ((NamedItemDictionary)a).Add((FieldBase)b);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDefaultValue(object a) => ((KeyValueAttribute)a).ReadValue();

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetValueOf(object a, object b) => ((IValidator)a).ToValue(b);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAttributeValue(object a) => ((KeyValueAttribute)a).ReadKey();

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetReadOnly(object a, bool b) => ((ValueBinder)a).IsActive = b;

		/// <summary>
		/// The arrays built in GetPropertyDescriptors are used directly as the binder's lists.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddRange(object a, object b) => ((ValueBinder)a).SourceList = (IList)b;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AppendRange(object a, object b) => ((ValueBinder)a).DisplayList = (IList)b;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddType(object a, Type b) => ((ValueBinder)a).TargetType = b;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddProperty(object a, object b) => ((ValueBinder)a).AttachHandlers((IValidator)b);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ResolveValue(object a) => ((PayloadAttribute)a).ReadPayload();

		/// <summary>
		/// Casts the validator to ValueConverter before assigning Items, so the validator must be
		/// one.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CopyTo(object a, object b) => ((ValueConverter)a).Items = (ICollection)b;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetDirty(object a, bool b) => ((ValueConverter)a).IsUpdating = b;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object a, object b) {
			return string.Concat(a, b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Initialize() {
			Bootstrapper.Initialize();
		}

		internal static void RegisterInstance(object a) { }
    }
}

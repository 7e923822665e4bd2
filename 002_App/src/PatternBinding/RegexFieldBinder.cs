/*
 * Binds text to named fields through a regular expression built from the fields' own patterns.
 * Fields come from an empty NamedItemDictionary or from the given type. The first Search joins
 * each field's pattern, followed by the delimiter, into one cached Regex and stores the match.
 * GetGroupValue reads a named group from that match and parses it with the field of the same name.
 * BindProperties repeats this for every public property marked with FieldAttribute. Search must
 * run before either reader, and Reset must run before a changed delimiter or field set can reach
 * the cached Regex.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using ItemStorage;
using TypeConversion;

namespace PatternBinding
{
    public partial class RegexFieldBinder
    {
        /// <summary>
        /// Read back only through casts to NamedItemDictionary, so both constructors must store
        /// that type here.
        /// </summary>
        private object fieldTable;
        /// <summary>
        /// Cached Regex; null until the first Search after construction or Reset.
        /// </summary>
        private object regex;
        /// <summary>
        /// Character added after each field pattern; '\0' by default and read only when the Regex
        /// is built.
        /// </summary>
        private char delimiter;
        /// <summary>
        /// Result of the last Search; GetGroupValue and BindProperties throw while it is null.
        /// </summary>
        private object match;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RegexFieldBinder()
        {
            InitializeRuntime();
            delimiter = '\0';
            InitializeInstance(this);
            fieldTable = new NamedItemDictionary();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RegexFieldBinder(Type type)
        {
            InitializeRuntime();
            delimiter = '\0';
            InitializeInstance(this);
            fieldTable = CreateFields(type);
        }

        public NamedItemDictionary Fields {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (NamedItemDictionary)fieldTable;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public char GetDelimiter() => delimiter;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDelimiter(char value) => delimiter = value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Reset()
        {
            // Dropping the cached Regex makes the next Search rebuild it, so a new delimiter or
            // field set set after a search takes effect.
            regex = null;

            // Clearing the match makes reads throw until Search runs again.
            match = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Search(string text)
        {
            // The pattern is built once and reused by later searches until Reset clears it.
            if (regex == null)
            {
                regex = BuildRegex();
            }
            // The match is stored even when it fails; a failed match surfaces later as
            // unsuccessful groups.
            match = MatchRegex(regex, text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetGroupValue(string name)
        {
            if (match == null)
            {
                throw new ArgumentNullException(Localization3.StringTable.GetFormatName(213994));
            }
            // A name the pattern does not define yields an unsuccessful group, so an unknown name
            // and a group that captured nothing both end in UnknownFieldException.
            Group group = (Group)GetGroup(GetGroups(match), name);
            if (!IsSuccess(group))
            {
                throw new UnknownFieldException(name);
            }
            // The capture is parsed by the field with the group's name, so group names and field
            // names must agree.
            return LookupPattern(GetField(fieldTable, name), GetCaptureValue(group));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Regex BuildRegex()
        {
            FieldBase[] allFields = (FieldBase[])GetAllFields(fieldTable);
            string pattern = Localization3.StringTable.GetFormatName(214020);
            // Fields are joined in the order ToArray returns them; for patterns P1 and P2 with
            // delimiter ',', the result is the prefix, P1, ',', P2, ',', so the delimiter also
            // follows the last field.
            for (int index = 0; index < allFields.Length; index = checked(index + 1))
            {
                pattern = (string)ConcatStrings(pattern, GetPatternText(allFields[index]));
                // The delimiter goes through TypeConverterHelper.EscapeChar before it is appended.
                pattern = (string)ConcatStrings(pattern, CharToString(GetDelimiter()));
            }
            // Singleline lets '.' match newlines; the cost of Compiled is paid once because the
            // Regex is cached.
            return new Regex(pattern, RegexOptions.Compiled | RegexOptions.Singleline);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object BindProperties(object target)
        {
            if (match == null)
            {
                throw new ArgumentNullException(Localization3.StringTable.GetFormatName(214026), Localization3.StringTable.GetFormatName(214052));
            }
            PropertyInfo[] properties = target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty);
            foreach (PropertyInfo property in properties)
            {
                // Inherited FieldAttribute declarations count too; properties without the
                // attribute are skipped.
                object[] attributes = (object[])GetAttributes(property, GetTypeFromHandle(typeof(FieldAttribute).TypeHandle), true);
                if (attributes.Length <= 0)
                {
                    continue;
                }
                // The property name is used as the group and field name, and the parsed value must
                // be assignable to the property's type or SetValue throws.
                SetPropertyValue(property, target, GetGroupValue((string)GetMemberName(property)), null);
            }
            return target;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeRuntime() => Diagnostics2.Bootstrapper.Initialize();

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateFields(Type type) => TypeConverterHelper.GetPropertyDescriptors(type);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object MatchRegex(object pattern, object input) => ((Regex)pattern).Match((string)input);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetGroups(object result) => ((Match)result).Groups;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetGroup(object groups, object name) => ((GroupCollection)groups)[(string)name];

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsSuccess(object group) => ((Group)group).Success;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetField(object table, object name) => ((NamedItemDictionary)table)[(string)name];

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCaptureValue(object capture) => ((Capture)capture).Value;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object LookupPattern(object field, object text) => ((FieldBase)field).ParseValue((string)text);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAllFields(object table) => ((NamedItemDictionary)table).ToArray();

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPatternText(object field) => ((FieldBase)field).GetPattern();

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string) first, (string) second);
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CharToString(char value) => TypeConverterHelper.EscapeChar(value);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Type GetTypeFromHandle(RuntimeTypeHandle handle) => Type.GetTypeFromHandle(handle);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAttributes(object member, Type attributeType, bool inherit) => ((MemberInfo)member).GetCustomAttributes(attributeType, inherit);

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetMemberName(object member) => ((MemberInfo)member).Name;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetPropertyValue(object property, object target, object value, object index) => ((PropertyInfo)property).SetValue(target, value, (object[])index);
        internal static void InitializeInstance(object a) { }
    }
}

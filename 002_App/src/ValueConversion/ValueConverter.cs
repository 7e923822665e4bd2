/*
 * Converts values to a configured target type, to any requested type, and to display strings, and
 * decides whether a value may be accepted. Each conversion builds a ChangeEventArgs and passes it
 * to a protected virtual Apply step. That step runs the matching subscribed handlers, then applies
 * default rules, and the public method checks status and result type, throwing StringArrayJoiner
 * when either fails. Acceptance in IsAssignableValue combines Items membership, null permission,
 * the IsUpdating flag, two comparison bounds held in OriginalValue and Value, and ValueType.
 * Setting ValueType resets most state through InitializeDefaults, and every property setter raises
 * Changed only when its value changes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using ChangeEvents;
using FaultBase;
using Conversion.Values;
using StringArrayJoining;
using ChangeTracking;

namespace ValueConversion
{
    public partial class ValueConverter : Component, IValidator
    {
        /// <summary>
        /// Decides whether null is acceptable in IsAssignableValue. InitializeDefaults sets it true
        /// when there is no type or a reference type, and false for value types.
        /// </summary>
        private bool isEnabled;
        /// <summary>
        /// Stored as object and cast to string by Text; MatchesDefaultValue treats an input equal
        /// to it as empty.
        /// </summary>
        private object text;
        private object label;
        private bool allowsEditing;
        /// <summary>
        /// Handler lists for the three conversion events, kept as object and cast back to
        /// ConversionHandler at each add, remove and call.
        /// </summary>
        private object convertingObjectToValue;
        private object convertingValueToObject;
        private object convertingValueToDisplayString;
        /// <summary>
        /// Besides being the public Value, this acts as a lower bound in IsAssignableValue: items
        /// comparing below it are rejected.
        /// </summary>
        private object currentValue;
        /// <summary>
        /// Acts as an upper bound in IsAssignableValue: items comparing above it are rejected, and
        /// it must implement IComparable for the check to return true.
        /// </summary>
        private object originalValue;
        private Type valueType;
        private object defaultInstance;
        /// <summary>
        /// Optional collection whose members IsAssignableValue accepts before any other rule; it is
        /// searched as IEnumerable.
        /// </summary>
        private object items;
        /// <summary>
        /// While true, IsAssignableValue rejects every non-null item not found in Items.
        /// </summary>
        private bool isUpdating;
        private object culture;
        private object changed;

        /// <summary>
        /// Called from the ValueType setter. It assigns fields directly, so no Changed event fires
        /// from here; the setter raises one afterwards. It also discards Value, OriginalValue,
        /// Items, Text and Label.
        /// </summary>
        protected virtual void InitializeDefaults()
        {
            // No type or a reference type such as string allows null; a value type such as int
            // gets isEnabled false and defaultInstance 0.
            if (ValueType == null || !ValueType.IsValueType)
            {
                isEnabled = true;
                defaultInstance = null;
            }
            else
            {
                isEnabled = false;
                if (ValueType.IsEnum)
                {
                    // For an enum the default is the value of the first public static field
                    // GetFields returns, which is an enum member, rather than the plain zero
                    // Activator would produce.
                    FieldInfo[] fields = ValueType.GetFields(BindingFlags.Public | BindingFlags.Static);
                    defaultInstance = fields[0].GetValue(null);
                }
                else
                {
                    defaultInstance = Activator.CreateInstance(ValueType);
                }
            }
            items = null;
            isUpdating = false;
            originalValue = null;
            currentValue = null;
            text = "";
            label = "";
        }

        /// <summary>
        /// Each property setter compares before assigning, so Changed fires only on an actual
        /// change.
        /// </summary>
        [DefaultValue(true)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                OnChanged(EventArgs.Empty);
            }
        }

        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string Text
        {
            get { return (string)text; }
            set
            {
                if ((string)text == value) return;
                text = value;
                OnChanged(EventArgs.Empty);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue("")]
        [Browsable(false)]
        public string Label
        {
            get { return (string)label; }
            set
            {
                if ((string)label == value) return;
                label = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// ApplyValueConversion uses this to turn empty-equivalent input into null: a null
        /// candidate, or one equal to Text, matches.
        /// </summary>
        public virtual bool MatchesDefaultValue(string candidate)
        {
            return candidate == null || candidate == (string)text;
        }

        /// <summary>
        /// Builds text for error messages. It uses ToString, or a string-table entry for null input
        /// or when ToString throws, so a failing ToString does not escape while a message is being
        /// built.
        /// </summary>
        public virtual string FormatForDisplay(object value)
        {
            string result;
            try
            {
                if (value != null)
                {
                    result = value.ToString();
                }
                else
                {
                    result = Localization3.StringTable.GetFormatName(207124);
                }
            }
            catch (Exception)
            {
                result = Localization3.StringTable.GetFormatName(207140);
            }
            return result;
        }

        /// <summary>
        /// Converts input toward ValueType. With no type set, the input's runtime type becomes the
        /// target, and a null input leaves it null. The result must also pass IsAssignableValue, so
        /// a converted value that breaks the Items, null, bound or type rules still throws here.
        /// </summary>
        public object ConvertToValue(object value)
        {
            Type type = ValueType;
            if (type == null && value != null)
            {
                type = value.GetType();
            }
            ChangeEvents.ChangeEventArgs args = new ChangeEvents.ChangeEventArgs(value, type);
            ApplyValueConversion(args);
            if (args.GetStatus() == ChangeKind.Failed)
            {
                // Error messages name the target through TargetTypeName, which is an empty string
                // when no ValueType is set.
                throw new StringArrayJoiner(TargetTypeName, FormatForDisplay(args.Value));
            }
            if (!IsAssignableValue(args.Value))
            {
                throw new StringArrayJoiner(TargetTypeName, FormatForDisplay(args.Value));
            }
            return args.Value;
        }

        /// <summary>
        /// Unlike ConvertToValue, this applies neither MatchesDefaultValue nor IsAssignableValue.
        /// The result only has to be null or an instance of the target type carried in args. A null
        /// type is rejected up front with BaseFault.
        /// </summary>
        public object ConvertToType(object value, Type type)
        {
            if (type == null)
            {
                throw new BaseFault(Localization3.StringTable.GetFormatName(207160));
            }
            ChangeEvents.ChangeEventArgs args = new ChangeEvents.ChangeEventArgs(value, type);
            ApplyValueToObjectConversion(args);
            if (args.GetStatus() == ChangeKind.Failed)
            {
                throw new StringArrayJoiner(type.Name, FormatForDisplay(args.Value));
            }
            if (args.Value == null)
            {
                return null;
            }
            // Assignability is checked against args.GetTargetType(), while error messages use the
            // requested type's name.
            if (!args.GetTargetType().IsAssignableFrom(args.Value.GetType()))
            {
                throw new StringArrayJoiner(type.Name, FormatForDisplay(args.Value));
            }
            return args.Value;
        }

        /// <summary>
        /// Runs through the ConvertingValueToObject handlers with string as the target; a null
        /// result is returned as null.
        /// </summary>
        public string ConvertToString(object value)
        {
            object result = ConvertToType(value, typeof(string));
            if (result == null)
            {
                return null;
            }
            return (string)result;
        }

        /// <summary>
        /// Same path as ConvertToValue, so a string equal to Text becomes null before it is
        /// validated.
        /// </summary>
        public object ConvertFromString2(string value)
        {
            return ConvertToValue(value);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [DefaultValue(true)]
        public bool AllowsEditing
        {
            get { return allowsEditing; }
            set
            {
                if (allowsEditing == value) return;
                allowsEditing = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// True when no ValueType is set, or when editing is allowed and the type is string.
        /// ApplyValueToDisplayConversion uses it to choose between plain ToString and the
        /// ConvertToString path.
        /// </summary>
        public virtual bool IsNullableType()
        {
            return (AllowsEditing && ValueType == typeof(string)) || ValueType == null;
        }

        /// <summary>
        /// A null result from the display step becomes Label; any non-string result throws instead
        /// of being converted.
        /// </summary>
        public virtual string GetDisplayString(object value)
        {
            ChangeEvents.ChangeEventArgs args = new ChangeEvents.ChangeEventArgs(value, typeof(string));
            ApplyValueToDisplayConversion(args);
            if (args.GetStatus() == ChangeKind.Failed)
            {
                throw new StringArrayJoiner(Localization3.StringTable.GetFormatName(207262), FormatForDisplay(args.Value));
            }
            if (args.Value == null)
            {
                return Label;
            }
            if (!(args.Value is string))
            {
                throw new StringArrayJoiner(Localization3.StringTable.GetFormatName(207294), FormatForDisplay(args.Value));
            }
            return (string)args.Value;
        }

        /// <summary>
        /// The custom accessors keep the handler list in an object field. Delegate.Combine and
        /// Delegate.Remove return new delegates, so each add or remove replaces the field.
        /// </summary>
        public event Conversion.Events.ConversionHandler ConvertingObjectToValue
        {
            add
            {
                convertingObjectToValue = (Conversion.Events.ConversionHandler)Delegate.Combine(
                    ((Delegate)convertingObjectToValue), (Delegate)value);
            }
            remove
            {
                convertingObjectToValue = (Conversion.Events.ConversionHandler)Delegate.Remove((Delegate)convertingObjectToValue,
                    ((Delegate)value));
            }
        }

        public event Conversion.Events.ConversionHandler ConvertingValueToObject
        {
            add
            {
                convertingValueToObject = (Conversion.Events.ConversionHandler) Delegate.Combine(
                    ((Delegate) convertingValueToObject), (Delegate) value);
            }
            remove
            {
                convertingValueToObject = (Conversion.Events.ConversionHandler) Delegate.Remove((Delegate) convertingValueToObject,
                    ((Delegate) value));
            }
        }

        public event Conversion.Events.ConversionHandler ConvertingValueToDisplayString
        {
            add
            {
                convertingValueToDisplayString = (Conversion.Events.ConversionHandler) Delegate.Combine(
                    ((Delegate) convertingValueToDisplayString), (Delegate) value);
            }
            remove
            {
                convertingValueToDisplayString = (Conversion.Events.ConversionHandler) Delegate.Remove((Delegate) convertingValueToDisplayString,
                    ((Delegate) value));
            }
        }

        /// <summary>
        /// Order matters. Handlers run first, and a Failed status throws. A Handled status keeps
        /// whatever the handler left. Only otherwise does the default rule map empty-equivalent
        /// strings to null. Example: with Text set to "none" and no handler setting a status, the
        /// input "none" leaves args.Value null.
        /// </summary>
        protected virtual void ApplyValueConversion(ChangeEvents.ChangeEventArgs args)
        {
            if (convertingObjectToValue != null)
            {
                ((Conversion.Events.ConversionHandler)convertingObjectToValue)(this, args);
            }
            if (args.GetStatus() == ChangeKind.Failed)
            {
                throw new StringArrayJoiner(args.GetTargetType().Name, FormatForDisplay(args.Value));
            }
            if (args.GetStatus() == ChangeKind.Handled)
            {
                return;
            }
            if (args.Value is string)
            {
                string str = (string)args.Value;
                if (MatchesDefaultValue(str))
                {
                    args.Value = null;
                }
            }
        }

        /// <summary>
        /// This step has no default rule: without a Handled or Failed outcome, args keeps whatever
        /// value the handlers left.
        /// </summary>
        protected virtual void ApplyValueToObjectConversion(ChangeEvents.ChangeEventArgs args)
        {
            if (convertingValueToObject != null)
            {
                ((Conversion.Events.ConversionHandler)convertingValueToObject)(this, args);
            }
            if (args.GetStatus() == ChangeKind.Failed)
            {
                throw new StringArrayJoiner(args.GetTargetType().Name, FormatForDisplay(args.Value));
            }
        }

        /// <summary>
        /// Default display rule: null shows Label, and non-nullable types use ToString. Nullable
        /// types (no ValueType, or an editable string) go through ConvertToString and therefore
        /// through the ConvertingValueToObject handlers.
        /// </summary>
        protected virtual void ApplyValueToDisplayConversion(ChangeEvents.ChangeEventArgs args)
        {
            if (convertingValueToDisplayString != null)
            {
                ((Conversion.Events.ConversionHandler)convertingValueToDisplayString)(this, args);
            }
            if (args.GetStatus() == ChangeKind.Failed)
            {
                throw new StringArrayJoiner(Localization3.StringTable.GetFormatName(207326), FormatForDisplay(args.Value));
            }
            if (args.GetStatus() == ChangeKind.Handled)
            {
                return;
            }
            if (args.Value == null)
            {
                args.Value = Label;
            }
            else if (!IsNullableType())
            {
                args.Value = args.Value.ToString();
            }
            else
            {
                args.Value = ConvertToString(args.Value);
            }
        }

        /// <summary>
        /// The checks run in a fixed order, and the first one that decides wins. Membership in
        /// Items accepts anything, even null or an item outside the bounds. Null then depends on
        /// IsEnabled, IsUpdating rejects what remains, then the bounds apply, then the type. Any
        /// exception, such as a bound that is not IComparable or a CompareTo type mismatch, yields
        /// false.
        /// </summary>
        public bool IsAssignableValue(object item)
        {
            try
            {
                if (ContainsItem(item))
                {
                    return true;
                }
                if (item == null)
                {
                    return IsEnabled;
                }
                if (isUpdating)
                {
                    return false;
                }
                // Example: with OriginalValue 10 and Value 3, the int 12 is rejected here, 1 is
                // rejected by the next check, and 5 goes on to the type check.
                if (originalValue != null && ((IComparable)originalValue).CompareTo(item) < 0)
                {
                    return false;
                }
                if (currentValue != null && ((IComparable)currentValue).CompareTo(item) > 0)
                {
                    return false;
                }
                if (ValueType == null)
                {
                    return true;
                }
                return ValueType.IsAssignableFrom(item.GetType());
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Discards the converted result and reports only success.
        /// </summary>
        public bool TryConvertValue(object value)
        {
            object result;
            return TryConvertValue(value, out result);
        }

        /// <summary>
        /// Turns every exception from conversion or validation into false. On failure, result stays
        /// null unless ConvertToValue had already returned.
        /// </summary>
        public bool TryConvertValue(object value, out object result)
        {
            bool success;
            result = null;
            try
            {
                result = ConvertToValue(value);
                success = IsAssignableValue(result);
            }
            catch (Exception)
            {
                success = false;
            }
            return success;
        }

        public bool TryConvertString(string value)
        {
            object result;
            return TryConvertString(value, out result);
        }

        /// <summary>
        /// String input takes the same path as any other object, including the rule that turns a
        /// string equal to Text into null.
        /// </summary>
        public bool TryConvertString(string value, out object result)
        {
            return TryConvertValue((object)value, out result);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue((string)null)]
        public object Value
        {
            // The equality test compares references, so assigning an equal value in a different
            // box still counts as a change and raises Changed.
            get { return currentValue; }
            set
            {
                if (currentValue == value) return;
                currentValue = value;
                OnChanged(EventArgs.Empty);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue((string)null)]
        [Browsable(false)]
        public object OriginalValue
        {
            get { return originalValue; }
            set
            {
                if (originalValue == value) return;
                originalValue = value;
                OnChanged(EventArgs.Empty);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue((string)null)]
        public Type ValueType
        {
            get { return valueType; }
            // A new type calls InitializeDefaults, which resets IsEnabled, DefaultInstance, Value,
            // OriginalValue, Items, IsUpdating, Text and Label without separate events. A single
            // Changed event follows.
            set
            {
                if ((object)valueType == (object)value) return;
                valueType = value;
                InitializeDefaults();
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Round-trips ValueType through its assembly-qualified name, which is also what
        /// ConvertToValue puts in its error messages.
        /// </summary>
        [DefaultValue("")]
        [Browsable(true)]
        public string TargetTypeName
        {
            get
            {
                if (ValueType != null)
                {
                    return ValueType.AssemblyQualifiedName;
                }
                return string.Empty;
            }
            set
            {
                // A null or blank name clears the type. Otherwise Type.GetType runs with
                // throwOnError and ignoreCase both true, so an unresolvable name throws instead of
                // setting null.
                if (value != null && value.Trim().Length != 0)
                {
                    ValueType = Type.GetType(value, true, true);
                }
                else
                {
                    ValueType = null;
                }
            }
        }

        [DefaultValue((string)null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public object DefaultInstance
        {
            get { return defaultInstance; }
            set
            {
                if (defaultInstance == value) return;
                defaultInstance = value;
                OnChanged(EventArgs.Empty);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [DefaultValue((string)null)]
        public ICollection Items
        {
            get { return (ICollection)items; }
            set
            {
                if (items == (object)value) return;
                items = value;
                OnChanged(EventArgs.Empty);
            }
        }

        [DefaultValue(false)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsUpdating
        {
            get { return isUpdating; }
            set
            {
                if (isUpdating == value) return;
                isUpdating = value;
                OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Linear search with Equals in which a null entry matches only a null item; when Items is
        /// unset, nothing matches.
        /// </summary>
        public virtual bool ContainsItem(object item)
        {
            if (items == null)
            {
                return false;
            }
            foreach (object current in (IEnumerable)items)
            {
                if (current == null ? item == null : current.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An IList uses its own indexer and range checks. Other collections are walked, and a
        /// negative index or one past the end reaches the BaseFault after the loop.
        /// </summary>
        public virtual object ItemAt(int index)
        {
            if (items == null)
            {
                throw new BaseFault(Localization3.StringTable.GetFormatName(207358));
            }
            IList list = items as IList;
            if (list != null)
            {
                return list[index];
            }
            int num = 0;
            foreach (object current in (IEnumerable)items)
            {
                if (num == index)
                {
                    return current;
                }
                num = checked(num + 1);
            }
            throw new BaseFault(Localization3.StringTable.GetFormatName(207406));
        }

        /// <summary>
        /// Throws when Items is unset, where ContainsItem returns false instead. A walked
        /// collection returns -1 when the item is not found, and an IList uses its own IndexOf.
        /// </summary>
        public virtual int IndexOfItem(object item)
        {
            if (items == null)
            {
                throw new BaseFault(Localization3.StringTable.GetFormatName(207436));
            }
            IList list = items as IList;
            if (list != null)
            {
                return list.IndexOf(item);
            }
            int num = 0;
            foreach (object current in (IEnumerable)items)
            {
                if (current == null ? item == null : current.Equals(item))
                {
                    return num;
                }
                num = checked(num + 1);
            }
            return -1;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue((string)null)]
        [Browsable(false)]
        public CultureInfo Culture
        {
            get { return (CultureInfo)culture; }
            set
            {
                if (culture == (object)value) return;
                culture = value;
                OnChanged(EventArgs.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every property setter funnels through here, so an override sees each change; with no
        /// subscribers, nothing is called.
        /// </summary>
        protected virtual void OnChanged(EventArgs e)
        {
            if (changed == null)
            {
                return;
            }
            ((EventHandler)changed)(this, e);
        }

        /// <summary>
        /// Same accessor pattern as the conversion events: each add or remove replaces the object
        /// field with a new combined delegate.
        /// </summary>
        public event EventHandler Changed
        {
            add { changed = (EventHandler) Delegate.Combine(((Delegate) changed), (Delegate) value); }
            remove { changed = (EventHandler) Delegate.Remove((Delegate) changed, ((Delegate) value)); }
        }
    }
}

/*
 * Converts change values between a declared value type and other representations, mostly strings,
 * through a TypeConverter. The inbound path parses strings, or converts other objects, into the
 * value type. The outbound path converts values to the type the change args request. Assigning a
 * converter reloads the standard values and raises a change notification. InitializeDefaults picks
 * the converter that TypeDescriptor reports for ValueType.
 */
using FentaNia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using App.DesignTime;
using ChangeEvents;
using ChangeEvents;
using ChangeTracking;
using ValueConversion;

namespace Design.Converters
{
	public class ValueTypeConverter : ValueConverter
	{
		private TypeConverter converter;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ValueTypeConverter(Type valueType) : base(valueType)
		{
		}

		public ValueTypeConverter(Type valueType, TypeConverter converter) : base(valueType)
		{
			this.converter = converter;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool IsNullableType()
		{
			// String value types need no converter, so the result depends only on AllowsEditing.
			if (typeof(String).IsAssignableFrom(ValueType))
				return AllowsEditing;
			if (converter == null)
				return false;
			if (!AllowsEditing)
				return false;
			if (!converter.CanConvertFrom(typeof(String)))
				return false;
			// The converter must convert both from and to string, so typed text can be parsed and
			// shown again.
			return converter.CanConvertTo(typeof(String));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void ApplyValueConversion(ChangeEventArgs args)
		{
			base.ApplyValueConversion(args);
			// The base conversion runs first; a Failed result throws, and a Skipped result ends
			// the conversion.
			if (args.GetKind() == ChangeKind.Failed)
				throw new ApplicationException("");
			if (args.GetKind() == ChangeKind.Skipped)
				return;
			if (args.Value == null)
				return;
			if (args.Value is String)
			{
				String text = (String)args.Value;
				// Text equal to the default value becomes null before any parsing, so the
				// converter never sees it.
				if (MatchesDefaultValue(text))
				{
					args.Value = null;
					return;
				}
				if (args.GetValueType().IsAssignableFrom(args.Value.GetType()))
					return;
				// A string is parsed only when IsNullableType holds, which guarantees a converter
				// that reads strings.
				if (!IsNullableType())
					throw new ApplicationException("");
				args.Value = converter.ConvertFromString(DesignContext.NullValue, Culture, text);
			}
			else
			{
				if (args.GetValueType().IsAssignableFrom(args.Value.GetType()))
					return;
				// Without a converter, non-string values pass through unchanged.
				if (converter == null)
					return;
				args.Value = converter.ConvertFrom(DesignContext.NullValue, Culture, args.Value);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void ApplyValueToObjectConversion(ChangeEventArgs args)
		{
			base.ApplyValueToObjectConversion(args);
			if (args.GetKind() == ChangeKind.Failed)
				throw new ApplicationException("");
			if (args.GetKind() == ChangeKind.Skipped)
				return;
			if (args.Value == null)
				return;
			if (args.GetValueType().IsAssignableFrom(args.Value.GetType()))
				return;
			// Converting to String needs the same string round trip that IsNullableType checks.
			if (args.GetValueType() == typeof(String) && !IsNullableType())
				throw new ApplicationException("");
			if (converter == null)
				return;
			args.Value = converter.ConvertTo(DesignContext.NullValue, Culture, args.Value, args.GetValueType());
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), DefaultValue((String)null)]
		public TypeConverter Converter
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return converter;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Reassigning the same converter neither reloads values nor raises a notification.
				if (converter == value)
				return;
				converter = value;
				UpdateStandardValues();
				OnChanged(EventArgs.Empty);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateStandardValues()
		{
			Items = null;
			IsUpdating = false;
			if (converter == null)
			return;
			Items = (ICollection)converter.GetStandardValues();
			// IsUpdating becomes true only for a non-empty exclusive list: three values with
			// exclusive true gives true, and an empty list gives false.
			if (Items == null || Items.Count <= 0)
			IsUpdating = false;
			else
			IsUpdating = converter.GetStandardValuesExclusive();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void InitializeDefaults()
		{
			base.InitializeDefaults();
			if (ValueType == null)
			{
				Converter = null;
			}
			else
			{
				// Assigning through the setter reloads the standard values and raises Changed.
				Converter = TypeDescriptor.GetConverter(ValueType);
			}
		}
	}
}

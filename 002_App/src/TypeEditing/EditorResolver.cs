/*
 * Chooses a value-editing control for a type from the component model's type converter and UI type
 * editor metadata. ResolveEditor queries TypeDescriptor itself and picks, in priority order, a
 * validator property editor when a UITypeEditor is registered, then a combo box when the converter
 * yields standard values, then a text editor when the converter parses strings, else null.
 * BuildEditorContext applies the same priority to a converter, items and editor the caller
 * supplies. It then copies the context instance, both flags, the items and the converter onto the
 * new control. The internal helpers each wrap a single framework call, cast or property
 * assignment.
 */
namespace TypeEditing
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Runtime.CompilerServices;
	using App.Design;
	using ComboEditing;
	using Design.Converters;
	using Editors;
	using Hosts;
	using Owners;
	using ValueConversion;

	public static class EditorResolver
	{
		[MethodImpl (MethodImplOptions.NoInlining)]
		public static ValueEditorControl ResolveEditor(Type type)
		{
			TypeConverter converter = (TypeConverter)GetConverterFor(type);
			ICollection standardValues = null;
			bool exclusive = false;
			if (converter != null)
			{
				standardValues = (ICollection)GetStandardValues2(converter);
				// Exclusivity is queried only for a non-empty collection; an empty one still
				// reaches the combo-box branch below, with exclusive left false.
				if (standardValues != null && GetCount(standardValues) > 0)
					exclusive = IsStandardValuesExclusive(converter);
			}

			// The editor check comes before standard values, so a type with both gets the
			// validator editor; the returned editor object is only tested for null here.
			object editor = GetEditorFor(type, TypeOf(typeof (UITypeEditor).TypeHandle));
			if (editor != null)
				return new ValidatorPropertyEditor(type);

			if (standardValues != null)
				return new ComboBoxTextEditor(type, standardValues, exclusive);

			// Callers need to handle null: a missing converter, or one that cannot convert from
			// string, yields no control.
			if (converter == null || !CanConvertFromType(converter, TypeOf(typeof (string).TypeHandle)))
				return null;

			return new TextEditor(type);
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public static ValueEditorControl BuildEditorContext(Type type, object contextInstance, bool isEnabled, object items, bool isUpdating, object converter, object editor)
		{
			ValueEditorControl control;
			if (editor != null)
			{
				ValidatorPropertyEditor propertyEditor = new ValidatorPropertyEditor(type);
				// ReadValue returns the new editor's TargetEditor, which SetEditor casts to
				// EditorDescriptor and assigns the supplied UITypeEditor to; a non-UITypeEditor
				// argument makes that cast throw.
				SetEditor(ReadValue(propertyEditor), editor);
				control = propertyEditor;
			}
			else if (items != null)
			{
				// Unlike ResolveEditor, the combo box is built without values or exclusivity; the
				// items are attached afterwards by SetItems.
				control = new ComboBoxTextEditor(type);
			}
			else if (converter != null && CanConvertFromType(converter, TypeOf(typeof (string).TypeHandle)))
			{
				control = new TextEditor(type);
			}
			else
			{
				control = null;
			}

			if (control == null)
				return null;

			// These setters cast the control to ValueConverter, and SetConverter to
			// ValueTypeConverter, so each of the three control kinds must derive from those or the
			// cast throws.
			SetContextInstance(control, contextInstance);
			SetBoolFlag(control, isEnabled);
			SetItems(control, items);
			// SetBoolFlag assigns IsEnabled, while SetEnabledFlag assigns IsUpdating.
			SetEnabledFlag(control, isUpdating);
			SetConverter(control, converter);
			return control;
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static object GetConverterFor(Type type)
		{
			return TypeDescriptor.GetConverter(type);
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static object GetStandardValues2(object converter)
		{
			return ((TypeConverter)converter).GetStandardValues();
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static int GetCount(object collection)
		{
			return ((ICollection)collection).Count;
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static bool IsStandardValuesExclusive(object converter)
		{
			return ((TypeConverter)converter).GetStandardValuesExclusive();
		}

		/// <summary>
		/// Resolving the handle gives the same Type as the matching typeof expression.
		/// </summary>
		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static Type TypeOf(RuntimeTypeHandle handle)
		{
			return Type.GetTypeFromHandle(handle);
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static object GetEditorFor(Type type, Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(type, editorBaseType);
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static bool CanConvertFromType(object converter, Type sourceType)
		{
			return ((TypeConverter)converter).CanConvertFrom(sourceType);
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static object ReadValue(object propertyEditor)
		{
			return ((ValidatorPropertyEditor)propertyEditor).TargetEditor;
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static void SetEditor(object descriptor, object editor)
		{
			((EditorDescriptor)descriptor).Editor = (UITypeEditor)editor;
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static void SetContextInstance(object control, object instance)
		{
			((ValueConverter)control).DefaultInstance = instance;
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static void SetBoolFlag(object control, bool value)
		{
			((ValueConverter)control).IsEnabled = value;
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static void SetItems(object control, object items)
		{
			((ValueConverter)control).Items = (ICollection)items;
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static void SetEnabledFlag(object control, bool value)
		{
			((ValueConverter)control).IsUpdating = value;
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		internal static void SetConverter(object control, object converter)
		{
			((ValueTypeConverter)control).Converter = (TypeConverter)converter;
		}
	}
}

/*
 * Edits an image-valued grid cell through an Owners.EditorDescriptor host control, with a
 * ValueTypeConverter for Image as its validator. Values go in through SetEditValue and come back
 * from GetDefaultValue as byte arrays, and Image instances are converted on the way out.
 * Keystrokes are ignored and no display string is produced.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BorderedContainers;
using Design.Converters;
using Exceptions;
using ValidatedInputDialogs;
using ValueConversion;

namespace ImageEditing
{
    [ToolboxItem(false)]
    public class ImagePropertyEditor : GridEditing.GridCellEditor
    {
        internal static void ResetImageEditor()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        protected override Control CreateEditorControl()
        {
            Control control;
            Owners.EditorDescriptor editorDescriptor = new Owners.EditorDescriptor();
            // The same control is cast to BorderedPanel here and to ValidatedInputDialog below, so
            // EditorDescriptor must be usable as both, or the casts throw.
            SetEditorStyle(editorDescriptor, default(global::EditorStyles.EditorStyle));
            SetValidator(editorDescriptor, new ValueTypeConverter(TypeOf(typeof(Image).TypeHandle)));
            control = editorDescriptor;
            return control;
        }

        public Owners.EditorDescriptor ImageContext()
        {
            return (Owners.EditorDescriptor)GetHostControl();
        }

        public override object GetDefaultValue()
        {
            object obj = GetHolderValue(ImageContext());
            object result;
            // Null stays null, an Image is converted to a byte array, and a byte array passes
            // through unchanged. Any other type throws ProcessingException with a localized
            // message.
            if (obj == null)
                result = null;
            else if (obj is Image)
            {
                ValueTypeConverter valueTypeConverter = new ValueTypeConverter(TypeOf(typeof(Image).TypeHandle));
                result = ConvertValue(valueTypeConverter, obj, TypeOf(typeof(byte[]).TypeHandle));
            }
            else
            {
                if (!(obj is byte[]))
                    throw new ProcessingException(Localization3.StringTable.GetFormatName(219750));
                result = obj;
            }

            return result;
        }

        public override void SetEditValue(object a)
        {
            SetHolderValue(ImageContext(), a);
            // Once the value is assigned, the whole text of the dialog's value text box is
            // selected.
            SelectAllText(GetDisplayValue(ImageContext()));
        }

        public override string GetDisplayString(object a)
        {
            // Returns null for every value, whatever its type.
            return null;
        }

        /// <summary>
        /// Typed characters are dropped here, and the base handler is not called.
        /// </summary>
        protected override void InsertCharacter(char a)
        {
        }

        /// <summary>
        /// Turns a type handle back into its Type, so TypeOf(typeof(Image).TypeHandle) yields
        /// typeof(Image).
        /// </summary>
        internal static Type TypeOf(RuntimeTypeHandle a)
        {
            return Type.GetTypeFromHandle(a);
        }

        internal static bool IsImageEnabled() => true;

        internal static bool IsImageDisabled() => false;

        internal static void SetEditorStyle(object a, global::EditorStyles.EditorStyle b) => ((BorderedPanel)a).BorderStyle = b;
        internal static void SetValidator(object a, object b) => ((ValidatedInputDialog)a).Validator = (Conversion.Values.IValidator)b;
        internal static object GetHolderValue(object a) => ((ValidatedInputDialog)a).Value;
        internal static object ConvertValue(object a, object b, Type c) => ((ValueConverter)a).ConvertToType(b, c);
        internal static void SetHolderValue(object a, object b) => ((ValidatedInputDialog)a).Value = b;
        internal static object GetDisplayValue(object a) => ((ValidatedInputDialog)a).ValueTextBox();
        internal static void SelectAllText(object a) => ((TextBoxBase)a).SelectAll();
        /// <summary>
        /// The parameterless constructor fixes the edited type to Image.
        /// </summary>
        public ImagePropertyEditor() : base(typeof(Image))
        {
        }
    }
}

/*
 * A grid cell editor backed by a ValidatingTextBox. CreateEditorControl builds the box and makes
 * the editor its validator. ApplyAppearance copies word wrap and alignment from the cell's view
 * element onto the box and collapses the selection. SetEditValue and GetDefaultValue move data
 * through the box's Value property, and InsertCharacter replaces the text with a typed character.
 * After construction, every member reaches the box through EditorHost, so each one assumes the
 * host control already exists and is a ValidatingTextBox. The static helpers take object arguments
 * and perform one cast and one member access each, so they throw InvalidCastException when given
 * any other type.
 */
using System;
using System.Windows.Forms;

namespace Hosts
{
    [System.ComponentModel.ToolboxItem(false)]
    public class TextEditor : GridEditing.GridCellEditor
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TextEditor(System.Type type)
            : base(type)
        {
            // This runs after the GridCellEditor base constructor has received the same type
            // argument.
            LoadDependencies();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override Control CreateEditorControl()
        {
            App.Validation.ValidatingTextBox textBox = new App.Validation.ValidatingTextBox();
            SetBorderStyle(textBox, System.Windows.Forms.BorderStyle.None);
            SetAutoSize(textBox, false);
            // The editor itself becomes the box's validator, so the cast inside SetValidator
            // throws InvalidCastException unless this type implements Conversion.Values.IValidator.
            SetValidator(textBox, this);
            return textBox;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public App.Validation.ValidatingTextBox EditorHost()
        {
            // This throws InvalidCastException if the base host control is any type other than
            // ValidatingTextBox, for example when an override of CreateEditorControl returns
            // another control.
            return (App.Validation.ValidatingTextBox)base.GetHostControl();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void ApplyAppearance(CellEvents.CellReference cell, Control control)
        {
            // The base appearance is applied first, and the text-box-specific settings below are
            // then set on the same control.
            base.ApplyAppearance(cell, control);
            App.Validation.ValidatingTextBox textBox = (App.Validation.ValidatingTextBox)control;
            // GetView is called separately for word wrap and for alignment. cell.Element must
            // therefore be a GridCell whose View is a Views2.ViewElement, or the casts in GetView,
            // GetWordWrap and GetTextAlignment throw.
            SetWordWrap(textBox, GetWordWrap(GetView(cell.Element)));
            SetTextAlign(textBox, ToHorizontalAlignment(GetTextAlignment(GetView(cell.Element))));
            // Each time appearance is applied, the caret moves to the start and no text stays
            // highlighted.
            SetSelectionStart(textBox, 0);
            SetSelectionLength(textBox, 0);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void SetEditValue(object value)
        {
            // The value is loaded first and then all of the text is selected. As a result, the
            // next keystroke replaces the loaded text instead of being appended to it.
            SetValue4(EditorHost(), value);
            SelectAllText(EditorHost());
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override object GetDefaultValue()
        {
            // This reads the box's Value rather than its Text, so the result is whatever
            // ValidatingTextBox exposes as its value.
            return GetValue4(EditorHost());
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void InsertCharacter(char character)
        {
            // Any existing text is discarded. For example, typing 'a' into a cell holding "hello"
            // leaves "a", and the caret then moves to position 1 so further typing appends.
            SetText(EditorHost(), character.ToString());
            // GetStringLength2 casts and reads Length with no null check, so a null text has to
            // stop execution here.
            bool textIsNull = GetText(EditorHost()) == null;
            if (textIsNull)
            {
                return;
            }
            SetSelectionStart(EditorHost(), GetStringLength2(GetText(EditorHost())));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void LoadDependencies()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetBorderStyle(object control, System.Windows.Forms.BorderStyle borderStyle)
        {
            ((System.Windows.Forms.TextBoxBase)control).BorderStyle = borderStyle;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAutoSize(object control, bool autoSize)
        {
            ((System.Windows.Forms.Control)control).AutoSize = autoSize;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetValidator(object control, object validator)
        {
            ((App.Validation.ValidatingTextBox)control).Validator = (Conversion.Values.IValidator)validator;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetView(object cell)
        {
            // Throws InvalidCastException if cell.Element is not a global::Controls.Views.GridCell.
            return ((global::Controls.Views.GridCell)cell).View;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetWordWrap(object view)
        {
            return ((Views2.ViewElement)view).WordWrap;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetWordWrap(object control, bool wordWrap)
        {
            ((System.Windows.Forms.TextBoxBase)control).WordWrap = wordWrap;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static GraphicsScopes.CellAlignment GetTextAlignment(object view)
        {
            return ((Views2.ViewElement)view).TextAlignment;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Windows.Forms.HorizontalAlignment ToHorizontalAlignment(GraphicsScopes.CellAlignment alignment)
        {
            return TextAlignmentMapping.AlignmentConverter.ToHorizontalAlignment(alignment);
        }

        /// <summary>
        /// This cast is to TextBox rather than TextBoxBase, so unlike the other setters it needs a
        /// plain TextBox or a subclass of one.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTextAlign(object control, System.Windows.Forms.HorizontalAlignment alignment)
        {
            ((System.Windows.Forms.TextBox)control).TextAlign = alignment;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSelectionStart(object control, int start)
        {
            ((System.Windows.Forms.TextBoxBase)control).SelectionStart = start;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSelectionLength(object control, int length)
        {
            ((System.Windows.Forms.TextBoxBase)control).SelectionLength = length;
        }

        /// <summary>
        /// This goes through the box's Value property instead of Text, which lets ValidatingTextBox
        /// decide how the object is shown.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetValue4(object control, object value)
        {
            ((App.Validation.ValidatingTextBox)control).Value = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SelectAllText(object control)
        {
            ((System.Windows.Forms.TextBoxBase)control).SelectAll();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetValue4(object control)
        {
            return ((App.Validation.ValidatingTextBox)control).Value;
        }

        /// <summary>
        /// A null text passes through the string cast, but any non-string object throws
        /// InvalidCastException. InsertCharacter always passes a one-character string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetText(object control, object text)
        {
            ((System.Windows.Forms.Control)control).Text = (string)text;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetText(object control)
        {
            return ((System.Windows.Forms.Control)control).Text;
        }

        /// <summary>
        /// The cast accepts null, but reading Length on null then throws NullReferenceException,
        /// which is why InsertCharacter checks the text before calling this.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetStringLength2(object text)
        {
            return ((string)text).Length;
        }
    }
}

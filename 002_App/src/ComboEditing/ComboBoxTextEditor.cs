/*
 * Edits a grid cell through a ValidatingComboBox that the editor creates and registers itself on
 * as validator. SetEditValue and InsertCharacter reach that combo through ComboContext, so they
 * need CreateEditorControl to have built the host control first. Small static wrappers do each
 * cast and property access on the combo.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ValidatedComboBoxes;
using ValueConversion;

namespace ComboEditing
{
    [ToolboxItem(false)]
    public class ComboBoxTextEditor : GridEditing.GridCellEditor
    {
        internal static void InitializeComboEditor()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        public ComboBoxTextEditor(Type a)
            : base(a)
        {
            InitializeComboEditor();
        }

        /// <summary>
        /// An editor offering the standard values; with exclusive only they can be chosen.
        /// </summary>
        public ComboBoxTextEditor(Type a, System.Collections.ICollection standardValues, bool exclusive)
            : this(a)
        {
            Items = standardValues;
            IsUpdating = exclusive;
        }

        protected override Control CreateEditorControl()
        {
            ValidatingComboBox obj = new ValidatingComboBox();
            Control result;
            // The editor passes itself as the validator, so the cast in SetComboValidator needs
            // this instance to implement IValidator.
            SetComboValidator(obj, this);
            result = obj;
            return result;
        }

        public ValidatingComboBox ComboContext()
        {
            return (ValidatingComboBox)GetHostControl();
        }

        public override void SetEditValue(object a)
        {
            bool flag;
            // A value goes through Value (flag true) if it is not a string, if IsNullableType is
            // false, or if the combo is not an editable DropDown. For example, a string with
            // DropDownList style still goes through Value.
            if (!(a is string))
                flag = true;
            else if (!IsValueAvailable(this))
                flag = true;
            else
                flag = GetDropDownStyle(ComboContext()) != ComboBoxStyle.DropDown;

            if (flag)
            {
                SetSelectedIndex(ComboContext(), -1);
                SetComboValue(ComboContext(), a);
                SelectAllCombo(ComboContext());
                return;
            }

            // On the raw text path, the string is written straight into the combo's text without
            // being matched against items. The caret goes after it with nothing selected, so for
            // "abc" SelectionStart becomes 3.
            SetSelectedIndex(ComboContext(), -1);
            SetText(ComboContext(), (string)a);
            SetSelectionLength(ComboContext(), 0);
            // The null check on Text protects GetTextLength, whose Length call would throw on a
            // null string.
            if (GetText(ComboContext()) == null)
                SetSelectionStart(ComboContext(), 0);
            else
                SetSelectionStart(ComboContext(), GetTextLength(GetText(ComboContext())));
        }

        public override object GetDefaultValue()
        {
            return GetComboValue(ComboContext());
        }

        protected override void InsertCharacter(char a)
        {
            // Typed characters are accepted only when the combo's text is editable (DropDown).
            // Other styles ignore them.
            if (GetDropDownStyle(ComboContext()) != ComboBoxStyle.DropDown)
                return;

            // The typed character replaces the whole text. Typing 'x' over "abc" leaves "x" with
            // the caret at 1.
            SetText(ComboContext(), a.ToString());
            if (GetText(ComboContext()) != null)
                SetSelectionStart(ComboContext(), GetTextLength(GetText(ComboContext())));
        }

        internal static bool IsComboEnabled() => true;

        internal static bool IsComboDisabled() => false;

        /// <summary>
        /// Each wrapper casts its object argument to the type it needs, so passing the wrong kind
        /// of object raises InvalidCastException at the call.
        /// </summary>
        internal static void SetComboValidator(object a, object b) => ((ValidatingComboBox)a).Validator = (Conversion.Values.IValidator)b;
        internal static bool IsValueAvailable(object a) => ((ValueConverter)a).IsNullableType();
        internal static ComboBoxStyle GetDropDownStyle(object a) => ((ComboBox)a).DropDownStyle;
        internal static void SetSelectedIndex(object a, int b) => ((ListControl)a).SelectedIndex = b;
        internal static void SetText(object a, object b) => ((Control)a).Text = (string)b;
        internal static void SetSelectionLength(object a, int b) => ((ComboBox)a).SelectionLength = b;
        internal static object GetText(object a) => ((Control)a).Text;
        internal static int GetTextLength(object a) => ((string)a).Length;
        internal static void SetSelectionStart(object a, int b) => ((ComboBox)a).SelectionStart = b;
        internal static void SetComboValue(object a, object b) => ((ValidatingComboBox)a).Value = b;
        internal static void SelectAllCombo(object a) => ((ComboBox)a).SelectAll();
        internal static object GetComboValue(object a) => ((ValidatingComboBox)a).Value;
    }
}

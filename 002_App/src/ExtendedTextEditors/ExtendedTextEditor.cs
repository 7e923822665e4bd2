/*
 * A text editor for grid cells that builds on the base TextEditor and repeats its control setup
 * through its own static helpers. The constructor calls Diagnostics2.Bootstrapper.Initialize again
 * after the base constructor has already called it. CreateEditorControl returns a borderless
 * ValidatingTextBox with AutoSize off, and the editor itself is set as that box's validator.
 * EditorControl returns the same box that the base EditorHost returns.
 */
using System;
using System.Windows.Forms;
using Hosts;

namespace ExtendedTextEditors
{
    [System.ComponentModel.ToolboxItem(false)]
    public class ExtendedTextEditor : Hosts.TextEditor
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ExtendedTextEditor(System.Type type)
            : base(type)
        {
            // This runs only after base(type) has returned, so the base constructor's
            // LoadDependencies has already made the same Initialize call once.
            LoadDerivedDependencies();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override Control CreateEditorControl()
        {
            App.Validation.ValidatingTextBox textBox = new App.Validation.ValidatingTextBox();
            ApplyBorderStyle(textBox, System.Windows.Forms.BorderStyle.None);
            ApplyAutoSize(textBox, false);
            // As in the base class, the editor must implement Conversion.Values.IValidator or the cast in
            // ApplyValidator throws.
            ApplyValidator(textBox, this);
            return textBox;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public App.Validation.ValidatingTextBox EditorControl()
        {
            // Any cast failure happens inside EditorHost, which throws if the host control is not
            // a ValidatingTextBox.
            return base.EditorHost();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void LoadDerivedDependencies()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplyBorderStyle(object control, System.Windows.Forms.BorderStyle borderStyle)
        {
            ((System.Windows.Forms.TextBoxBase)control).BorderStyle = borderStyle;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplyAutoSize(object control, bool autoSize)
        {
            ((System.Windows.Forms.Control)control).AutoSize = autoSize;
        }

        /// <summary>
        /// Two casts can each throw InvalidCastException: control must be a ValidatingTextBox, and
        /// validator must implement Conversion.Values.IValidator.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplyValidator(object control, object validator)
        {
            ((App.Validation.ValidatingTextBox)control).Validator = (Conversion.Values.IValidator)validator;
        }
    }
}

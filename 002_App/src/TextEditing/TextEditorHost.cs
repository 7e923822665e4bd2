/*
 * Grid cell editor that edits through a ValidatedInputDialog with no border, and uses the editor
 * itself as that dialog's validator. The base editor holds the control made by
 * CreateEditorControl, and TypedValueBox casts it back. Values pass straight through the dialog's
 * Value property in both directions. Caret placement and selection in the inner text box change
 * with the way editing starts: setting a value selects all text, a typed character replaces the
 * text, and applying appearance clears the selection. The static helpers only cast and forward
 * property or method calls.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TextEditing
{
	[ToolboxItem(false)]
	public class TextEditorHost : GridEditing.GridCellEditor
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public TextEditorHost(Type a)
			: base(a)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override global::System.Windows.Forms.Control CreateEditorControl()
		{
			ValidatedInputDialogs.ValidatedInputDialog dialog = new ValidatedInputDialogs.ValidatedInputDialog();
			// Despite its name, SetHorizontalAlignment sets the dialog's BorderedPanel
			// BorderStyle, here to None.
			SetHorizontalAlignment(dialog, global::EditorStyles.EditorStyle.None);
			// SetValidator casts this editor to IValidator, so the runtime type of the editor must
			// implement that interface or the cast throws.
			SetValidator(dialog, this);
			return dialog;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public ValidatedInputDialogs.ValidatedInputDialog TypedValueBox()
		{
			// The cast holds only while the host control is the dialog built by
			// CreateEditorControl.
			return (ValidatedInputDialogs.ValidatedInputDialog)(object)GetHostControl();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void ApplyAppearance(CellEvents.CellReference a, global::System.Windows.Forms.Control b)
		{
			base.ApplyAppearance(a, b);
			ValidatedInputDialogs.ValidatedInputDialog dialog = (ValidatedInputDialogs.ValidatedInputDialog)(object)b;
			// After the base appearance runs, the caret goes to position 0 with a zero-length
			// selection, so no text is left highlighted.
			SetSelectionStart(GetEditorControl(dialog), 0);
			SetSelectionLength(GetEditorControl(dialog), 0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void SetEditValue(object a)
		{
			SetValue3(TypedValueBox(), a);
			// All text is selected after the value is set, so the next keystroke replaces the
			// whole value.
			SelectAllText(GetEditorControl(TypedValueBox()));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override object GetDefaultValue()
		{
			return GetValue3(TypedValueBox());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void InsertCharacter(char a)
		{
			// The typed character replaces the entire text rather than being inserted at the
			// caret; for example "123" becomes "7" when '7' is typed.
			SetText(GetEditorControl(TypedValueBox()), a.ToString());
			// Guards the Length read below, because GetTextLength casts to string and dereferences
			// it.
			if (GetText(GetEditorControl(TypedValueBox())) == null)
			{
				return;
			}
			// Places the caret after the last character; with text "7" the selection start becomes
			// 1.
			SetSelectionStart(GetEditorControl(TypedValueBox()), GetTextLength(GetText(GetEditorControl(TypedValueBox()))));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetHorizontalAlignment(object a, global::EditorStyles.EditorStyle b)
		{
			((BorderedContainers.BorderedPanel)a).BorderStyle = b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetValidator(object a, object b)
		{
			((ValidatedInputDialogs.ValidatedInputDialog)a).Validator = (Conversion.Values.IValidator)b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetEditorControl(object a)
		{
			return ((ValidatedInputDialogs.ValidatedInputDialog)a).ValueTextBox();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSelectionStart(object a, int b)
		{
			((global::System.Windows.Forms.TextBoxBase)a).SelectionStart = b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetSelectionLength(object a, int b)
		{
			((global::System.Windows.Forms.TextBoxBase)a).SelectionLength = b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetValue3(object a, object b)
		{
			((ValidatedInputDialogs.ValidatedInputDialog)a).Value = b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SelectAllText(object a)
		{
			((global::System.Windows.Forms.TextBoxBase)a).SelectAll();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetValue3(object a)
		{
			return ((ValidatedInputDialogs.ValidatedInputDialog)a).Value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetText(object a, object b)
		{
			((global::System.Windows.Forms.Control)a).Text = (string)b;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetText(object a)
		{
			return ((global::System.Windows.Forms.Control)a).Text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetTextLength(object a)
		{
			return ((string)a).Length;
		}
	}
}

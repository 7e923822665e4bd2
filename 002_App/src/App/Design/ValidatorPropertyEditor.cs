/*
 * Supplies a borderless text editor control for a value of a given type, with this host as the
 * control's validator and, when the type has one registered, the type's UITypeEditor attached.
 * TargetEditor casts whatever TypedValueBox returns to EditorDescriptor.
 */
using System.ComponentModel;
using System.Drawing.Design;
using Owners;
using TextEditing;
using EditorStyles;
using Conversion.Values;

namespace App.Design
{
	[ToolboxItem(false)]
	public class ValidatorPropertyEditor : TextEditorHost
	{
		public ValidatorPropertyEditor(System.Type type) : base(type)
		{

		}
		
		protected override System.Windows.Forms.Control CreateEditorControl()
		{
			EditorDescriptor control = null;
			System.Drawing.Design.UITypeEditor uITypeEditor;

			control = new EditorDescriptor()
			{
				BorderStyle = EditorStyle.None,
				Validator = (IValidator)this
			};

			// GetEditor yields null when no UITypeEditor is registered for the type, and the
			// control then gets no type editor.
			object editor = System.ComponentModel.TypeDescriptor.GetEditor(this.ValueType, typeof(UITypeEditor));
			if (editor == null)
			{
				uITypeEditor = null;
			}
			else
			{
				uITypeEditor = (UITypeEditor)editor;
			}

			control.TypeEditor = uITypeEditor;
			return control;
		}

		public EditorDescriptor TargetEditor
		{
			get
			{
				return (EditorDescriptor)TypedValueBox();
			}
		}
	}
}

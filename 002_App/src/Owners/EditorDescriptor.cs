using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ValidatedInputDialogs;

namespace Owners
{
    /// <summary>
    /// A text box with a browse button that edits its value with the value type's designer
    /// editor (a file picker for images, a colour picker for colours ...).
    /// </summary>
    [ToolboxItem(false)]
    public class EditorDescriptor : ValidatedInputDialog
    {
        private UITypeEditor typeEditor;

        [DefaultValue(null)]
        public UITypeEditor TypeEditor
        {
            get { return typeEditor; }
            set { typeEditor = value; }
        }

        [DefaultValue(null)]
        public UITypeEditor Editor
        {
            get { return typeEditor; }
            set { typeEditor = value; }
        }

        /// <summary>
        /// Runs the designer editor on the value, after the DialogOpen handlers and before the
        /// DialogClosed ones; the edited value replaces the old one.
        /// </summary>
        public override void ShowDialog()
        {
            OnDialogOpen(EventArgs.Empty);
            if (typeEditor != null)
            {
                object value;
                TryGetValidatedValue(out value);
                object edited = typeEditor.EditValue(new EditorService(this), value);
                if (!Equals(edited, value))
                {
                    Value = edited;
                }
            }
            OnDialogClosed(EventArgs.Empty);
        }

        /// <summary>
        /// The service a designer editor shows its drop-down or dialog through.
        /// </summary>
        private sealed class EditorService : IServiceProvider, IWindowsFormsEditorService
        {
            private readonly Control owner;
            private Form dropDown;

            public EditorService(Control owner)
            {
                this.owner = owner;
            }

            public object GetService(Type serviceType)
            {
                return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
            }

            public void DropDownControl(Control control)
            {
                using (dropDown = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual })
                {
                    dropDown.ClientSize = control.Size;
                    dropDown.Location = owner.PointToScreen(new System.Drawing.Point(0, owner.Height));
                    dropDown.Controls.Add(control);
                    dropDown.Deactivate += (sender, e) => dropDown.Close();
                    dropDown.ShowDialog(owner);
                    dropDown.Controls.Remove(control);
                }
                dropDown = null;
            }

            public void CloseDropDown()
            {
                if (dropDown != null)
                {
                    dropDown.Close();
                }
            }

            public DialogResult ShowDialog(Form dialog)
            {
                return dialog.ShowDialog(owner);
            }
        }
    }
}

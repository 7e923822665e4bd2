/*
 * Routes clicks on registered clickable controls to one shared dialog and reports its result back.
 * A click records the control, titles the dialog with the label and shows it. When the dialog
 * raises DialogAccepted, the value becomes the pending value and Action fires with the last
 * clicked control. SetDialog must run before any click.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using App.Delegates;
using SyncedControlGroups;
using App.Dialogs;
using ClickableControls;
using Ui.Dialogs;

namespace DialogControls
{
    public class ControlManager : ControlListBase<IClickable>
    {
        private readonly List<IClickable> dialogs = new List<IClickable>();

        /// <summary>
        /// Set by SetDialog; a click while this is still null throws NullReferenceException, which
        /// the click handler does not catch.
        /// </summary>
        private IDialog dialog;
        /// <summary>
        /// Kept between the click and the later acceptance, so Action names the control that opened
        /// the dialog.
        /// </summary>
        private IClickable clicked;
        private object pendingValue;
        private string label;

        public event SenderEventHandler<IClickable> Action;

        public object GetPendingValue()
        {
            return pendingValue;
        }

        private void SetPendingValue(object value)
        {
            pendingValue = value;
        }

        public string GetLabel()
        {
            return label;
        }

        public void SetLabel(string value)
        {
            label = value;
        }

        public IDialog GetDialog()
        {
            return dialog;
        }

        public void SetDialog(IDialog value)
        {
            dialog = value;
            // Each call subscribes to the new dialog without unsubscribing the previous one, so an
            // earlier dialog can still set the pending value.
            dialog.DialogAccepted += new ActionHandler(OnDialogAccepted);
        }

        private void OnDialogAccepted(object value)
        {
            SetPendingValue(value);

            if (Action == null)
                return;

            Action(clicked);
        }

        public void AddControl(IClickable control)
        {
            if (!dialogs.Contains(control))
            {
                dialogs.Add(control);
                control.Click += new EventHandler(OnControlClick);
            }
        }

        private void OnControlClick(object o, EventArgs e)
        {
            try
            {
                clicked = (IClickable)o;
                var dialog_window = GetDialog();

                dialog_window.Text = GetLabel();

                dialog_window.Show();
            }
            catch (ObjectDisposedException)
            {
                MessageBox.Show(Localisation.GetString("DialogMenu_MM_Error"));
            }
        }

        public void RemoveControl(IClickable control)
        {
            if (dialogs.Contains(control))
            {
                // A new delegate on the same method and target equals the one added in AddControl,
                // so this removes it.
                control.Click -= new EventHandler(OnControlClick);
                dialogs.Remove(control);
            }
        }
    }
}

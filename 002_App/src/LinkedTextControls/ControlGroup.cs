/*
 * Keeps the text, enabled state and visibility of a set of controls in step. AddControl subscribes
 * to each control's TextChanged event. A change in any one control is copied to all members by
 * ApplyText, guarded by the IsUpdating flag, and is then reported through the Action event. The
 * getters read the first added control, so at least one control must be added before they are
 * used.
 */
using System;
using System.Collections.Generic;
using SyncedControlGroups;
using App.Delegates;
using Controls.Checkable;
using Visibility;

namespace LinkedTextControls
{
    public class ControlGroup : ControlListBase<TextChangedArgs>
    {
        List<TextChangedArgs> controls;
        bool isUpdating;

        public ControlGroup()
        {
            controls = new List<TextChangedArgs>();
        }

        private bool IsUpdating
        {
            get { return isUpdating; }
            set { isUpdating = value; }
        }

        public string Text {
            // The list indexer throws when no control has been added.
            get { return (string)controls[0].Text; }
            set
            {
                ApplyText(value);
            }
        }

        /// <summary>
        /// Writes only to controls whose text differs, so controls already holding the value are
        /// left untouched.
        /// </summary>
        void ApplyText(string a)
        {
            foreach (TextChangedArgs ym in controls)
            {
                if (ym.Text != a)
                {
                    ym.Text = a;
                }
            }
        }

        public bool IsFirstEnabled()
        {
            return ((IEnableVisible)controls[0]).Enabled;
        }

        public void SetAllEnabled(bool a) { ApplyEnabled(a); }
        public bool IsFirstEnabledCheck() { return ((IEnableVisible)controls[0]).Enabled; }
        public void SetAllVisible(bool a) { ApplyVisible(a); }

        void ApplyVisible(bool a)
        {
            foreach (ICheckable item in controls)
            {
                IEnableVisible control = (IEnableVisible)item;
                if (control.Visible != a)
                {
                    control.Visible = a;
                }
            }
        }

        void ApplyEnabled(bool a)
        {
            foreach (ICheckable item in controls)
            {
                IEnableVisible control = (IEnableVisible)item;
                if (control.Enabled == a) { continue; }
                control.Enabled = a;
            }
        }

        public void AddControl(TextChangedArgs a)
        {
            controls.Add(a);
            a.TextChanged += OnControlTextChanged;
        }

        void OnControlTextChanged(object a, EventArgs b)
        {
            // Setting Text in ApplyText can re-enter here if it raises TextChanged. The flag makes
            // those nested calls return, so the copy runs once per outside change.
            if (IsUpdating) { return; }
            IsUpdating = true;
            string text = (string)(a as TextChangedArgs).Text;
            ApplyText(text);
            IsUpdating = false;
            // Raised after the flag is cleared, with the changed control as the argument.
            if (Action != null)
            {
                Action(a as TextChangedArgs);
            }
        }

        public void RemoveControl(TextChangedArgs a)
        {
            // Unsubscribing stops a removed control from still pushing its text to the group.
            controls.Remove(a);
            a.TextChanged -= OnControlTextChanged;
        }

        public event SenderEventHandler<TextChangedArgs> Action;
    }
}

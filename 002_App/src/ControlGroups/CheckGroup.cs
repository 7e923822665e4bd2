/*
 * Keeps a group of checkable controls in step, so that a change to Checked, Enabled or Visible on
 * any member is copied to every other member. AddControl adds a control to the list and subscribes
 * to its three change events. Each handler reads the new value from the sender and pushes it to
 * the whole list. Checked changes are guarded by a flag, and only the control that started the
 * change raises Action. The static helpers cast each member to ICheckable or IEnableVisible, so
 * every member must support both.
 */
using System;
using System.Collections.Generic;
using SyncedControlGroups;
using App.Delegates;
using Controls.Checkable;
using Visibility;

namespace ControlGroups
{
    public class CheckGroup : ControlListBase<ICheckable>
    {
        /// <summary>
        /// Members are kept in the order they were added, and index 0 is the member that the
        /// IsFirst and HasEnabledFirst queries read.
        /// </summary>
        private List<ICheckable> _members;
        /// <summary>
        /// Set while a Checked change is being copied to the other members, so that their own
        /// CheckedChanged events return early.
        /// </summary>
        private bool _handlingChange;

        private List<ICheckable> Members
        {
            get { return _members; }
            set { _members = value; }
        }

        private bool HandlingChange
        {
            get { return _handlingChange; }
            set { _handlingChange = value; }
        }

        public CheckGroup()
        {
            Members = new List<ICheckable>();
        }

        /// <summary>
        /// Reads only Members[0], so an empty group throws ArgumentOutOfRangeException.
        /// </summary>
        public bool IsFirstChecked()
        {
            return IsChecked(Members[0]);
        }

        public void SetAllChecked(bool a)
        {
            ApplyChecked(a);
        }

        public bool IsFirstEnabled()
        {
            return IsEnabled(Members[0]);
        }

        public void SetAllEnabled(bool a)
        {
            ApplyEnabled(a);
        }

        public bool HasEnabledFirst()
        {
            return IsEnabled(Members[0]);
        }

        public void SetAllVisible(bool a)
        {
            ApplyVisible(a);
        }

        public bool IsChecked() => IsFirstChecked();

        public void SetChecked(bool a) => SetAllChecked(a);

        public void SetEnabled(bool a) => SetAllEnabled(a);

        private void ApplyVisible(bool a)
        {
            foreach (ICheckable control in Members)
            {
                // Members that already hold the value are skipped. A nested call made from a
                // member's change event therefore sets only the members that still differ, and the
                // chain stops once all of them match.
                if (IsVisible(control) == a) continue;
                SetVisible(control, a);
            }
        }

        private void ApplyEnabled(bool a)
        {
            foreach (ICheckable control in Members)
            {
                if (IsEnabled(control) == a) continue;
                SetEnabled(control, a);
            }
        }

        private void ApplyChecked(bool a)
        {
            foreach (ICheckable control in Members)
            {
                if (IsChecked(control) == a) continue;

                SetChecked(control, a);
            }
        }

        /// <summary>
        /// Adding the same control twice lists it twice and subscribes its handlers twice.
        /// </summary>
        public void AddControl(ICheckable control)
        {
            Members.Add(control);
            AddCheckedHandler(control, new EventHandler(OnCheckedChanged));
            AddEnabledHandler(control, new EventHandler(OnEnabledChanged));
            AddVisibleHandler(control, new EventHandler(OnVisibleChanged));
        }

        private void OnVisibleChanged(object a, EventArgs b)
        {
            ApplyVisible(IsVisible(a as ICheckable));
        }

        private void OnEnabledChanged(object a, EventArgs b)
        {
            ApplyEnabled(IsEnabled(a as ICheckable));
        }

        /// <summary>
        /// For example, with members A, B and C, checking B sets the flag and then checks A and C.
        /// Their CheckedChanged events return at this guard, so Action fires once, with B as the
        /// sender.
        /// </summary>
        private void OnCheckedChanged(object a, EventArgs b)
        {
            if (HandlingChange)
            {
                return;
            }
            HandlingChange = true;
            bool isChecked = IsChecked(a as ICheckable);
            ApplyChecked(isChecked);
            HandlingChange = false;
            if (Action != null)
            {
                Action(a as ICheckable);
            }
        }

        public void RemoveControl(ICheckable control)
        {
            Members.Remove(control);
            // A fresh EventHandler compares equal to the subscribed one because it has the same
            // target and method, so this unsubscribes.
            RemoveCheckedHandler(control, new EventHandler(OnCheckedChanged));
            ((IEnableVisible)control).EnabledChanged -= OnEnabledChanged;
            ((IEnableVisible)control).VisibleChanged -= OnVisibleChanged;
        }

        public event SenderEventHandler<ICheckable> Action;

        /// <summary>
        /// These helpers take object and cast it, so a member of the wrong type throws
        /// InvalidCastException.
        /// </summary>
        internal static bool IsChecked(object a)
        {
            return ((ICheckable)a).Checked;
        }

        internal static bool IsEnabled(object a)
        {
            return ((IEnableVisible)a).Enabled;
        }

        internal static bool IsVisible(object a)
        {
            return ((IEnableVisible)a).Visible;
        }

        internal static void SetVisible(object a, bool b)
        {
            ((IEnableVisible)a).Visible = b;
        }

        internal static void SetEnabled(object a, bool b)
        {
            ((IEnableVisible)a).Enabled = b;
        }

        internal static void SetChecked(object a, bool b)
        {
            ((ICheckable)a).Checked = b;
        }

        internal static void AddCheckedHandler(object a, object b)
        {
            ((ICheckable)a).CheckedChanged += (EventHandler)b;
        }

        internal static void AddEnabledHandler(object a, object b)
        {
            ((IEnableVisible)a).EnabledChanged += (EventHandler)b;
        }

        internal static void AddVisibleHandler(object a, object b)
        {
            ((IEnableVisible)a).VisibleChanged += (EventHandler)b;
        }

        internal static void RemoveCheckedHandler(object a, object b)
        {
            ((ICheckable)a).CheckedChanged -= (EventHandler)b;
        }
    }
}

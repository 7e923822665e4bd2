/*
 * Keeps a group of range-value controls in step, and hosts a map presenter whose position changes
 * are re-raised as a single event. ValueControlGroup subscribes to each added control's value and
 * enabled events and copies the changed control's state to every other member. A reentrancy flag
 * lets one value change spread without looping, and the Action event is raised only after all
 * members match. ControlHost builds its presenter in Initialize from the parent's model and
 * canvas, so Parent must be set first. ObjectChanged handlers are kept in one combined delegate
 * and invoked when the presenter's position changes.
 */
using System;
using System.Collections.Generic;
using App.Delegates;
using App.Graphing.Addressing;
using App.Graphing.Bindings;
using App.Graphing.ProjectModels;
using DocumentViewer;
using DumpDiffView;
using Controls.Numeric;
using Visibility;

namespace ValueControls
{
    /// <summary>
    /// Members are reached only through the static cast helpers below, so each added control must
    /// implement both IRangeValue and IEnableVisible.
    /// </summary>
    public class ValueControlGroup : SyncedControlGroups.ControlListBase<IRangeValue>
    {
        /// <summary>
        /// Holds controls in the order they were added; the first one supplies the group's Value
        /// and IsFirstEnabled results.
        /// </summary>
        private List<IRangeValue> controls;
        /// <summary>
        /// Set while OnValueChanged copies a value, so the ValueChanged events raised by those
        /// copies are ignored.
        /// </summary>
        private bool updating;

        /// <summary>
        /// Raised once per user-originated change, with the control that changed first as the
        /// argument.
        /// </summary>
        public event SenderEventHandler<IRangeValue> Action;

        public long Value
        {
            // Throws ArgumentOutOfRangeException when no control has been added.
            get { return GetCurrentValue(controls[0]); }
            set
            {
                foreach (var control in controls)
                {
                    // Controls that already hold the value are skipped, so they are not written
                    // again.
                    if (GetCurrentValue(control) == value) continue;
                    SetCurrentValue(control, value);
                }
            }
        }

        private bool IsUpdating() => updating;

        private void SetUpdating(bool value) => updating = value;

        public bool IsFirstEnabled() => GetEnabled(controls[0]);

        public void SetEnabledForAll(bool enabled)
        {
            foreach (var control in controls)
            {
                if (GetEnabled(control) == enabled) continue;
                SetEnabled(control, enabled);
            }
        }

        public ValueControlGroup()
        {
            controls = new List<IRangeValue>();
        }

        /// <summary>
        /// A newly added control keeps its own value until the next change in the group.
        /// </summary>
        public void AddControl(IRangeValue control)
        {
            AddValueChanged(control, new EventHandler(OnValueChanged));
            AddEnabledChanged(control, new EventHandler(OnEnabledChanged));
            controls.Add(control);
        }

        private void OnEnabledChanged(object sender, EventArgs e)
        {
            foreach (var control in controls)
            {
                // Every member takes on the enabled state of the control that raised the event.
                if (GetEnabled(control) == GetEnabled(sender as IRangeValue)) continue;
                SetEnabled(control, GetEnabled(sender as IRangeValue));
            }
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            // Example: A changes to 5 while B and C hold 3. The flag is set, B and C are set to 5,
            // and their own change events return here at once. The flag is then cleared and Action
            // fires once with A.
            if (!IsUpdating())
            {
                SetUpdating(true);
                long value = GetCurrentValue(sender as IRangeValue);
                foreach (var control in controls)
                {
                    if (GetCurrentValue(control) == value) continue;
                    SetCurrentValue(control, value);
                }
                SetUpdating(false);
                if (Action != null) Action(sender as IRangeValue);
            }
        }

        public void RemoveControl(IRangeValue control)
        {
            // A new delegate for the same target and method compares equal to the one added, so
            // this unsubscribes the original handler.
            RemoveValueChanged(control, new EventHandler(OnValueChanged));
            RemoveEnabledChanged(control, new EventHandler(OnEnabledChanged));
            controls.Remove(control);
        }

        /// <summary>
        /// Each helper casts its object argument, so a control of the wrong type throws
        /// InvalidCastException.
        /// </summary>
        internal static long GetCurrentValue(object control) => ((IRangeValue)control).CurrentValue;

        internal static void SetCurrentValue(object control, long value) => ((IRangeValue)control).CurrentValue = value;

        internal static bool GetEnabled(object control) => ((IEnableVisible)control).Enabled;

        internal static void SetEnabled(object control, bool value) => ((IEnableVisible)control).Enabled = value;

        internal static void AddValueChanged(object control, object handler) => ((IRangeValue)control).ValueChanged += (EventHandler)handler;

        internal static void AddEnabledChanged(object control, object handler) => ((IEnableVisible)control).EnabledChanged += (EventHandler)handler;

        internal static void RemoveValueChanged(object control, object handler) => ((IRangeValue)control).ValueChanged -= (EventHandler)handler;

        internal static void RemoveEnabledChanged(object control, object handler) => ((IEnableVisible)control).EnabledChanged -= (EventHandler)handler;
    }
}

namespace ControlHosting
{
    public class ControlHost : Controllers.IController<MapPresenter>
    {
        private object controlled;
        /// <summary>
        /// Combined ObjectChanged delegate, or null when nothing is subscribed.
        /// </summary>
        private object changed;
        private bool enabled;
        private DocumentPresenter parent;

        public bool Enabled
        {
            get => enabled;
            set => enabled = value;
        }

        public void AttachTo(MapPresenter presenter)
        {
            controlled = presenter;
        }

        public MapPresenter Controlled
        {
            get { return (MapPresenter)controlled; }
        }

        public DocumentPresenter Parent
        {
            get => parent;
            set => parent = value;
        }

        /// <summary>
        /// Parent must be set before this call, because both constructor arguments are read through
        /// it.
        /// </summary>
        public void Initialize()
        {
            // The model comes from the Controlled value of the parent's Model, and the record from
            // the Controlled value of the parent's Canvas. This replaces any presenter given to
            // AttachTo.
            controlled = new MapPresenter((DocumentModel2)GetControlled(GetContainer(Parent)), (DataRecord)GetControlledSource(GetHostContext(Parent)));
            AddControlChanged(controlled, new EventHandler(OnControlledChanged));
            // Subscribers are notified once after setup, even if the position has not changed.
            if (changed == null) return;
            InvokeHandler(changed, this, null);
        }

        public ControlHost()
        {
        }

        private void OnControlledChanged(object sender, EventArgs e)
        {
            if (changed == null) return;
            InvokeHandler(changed, this, null);
        }

        internal static object GetContainer(object presenter) => ((DocumentPresenter)presenter).Model;

        internal static object GetControlled(object node) => ((SollaBex.Mod.Installer.MapDocumentNode)node).Controlled;

        internal static object GetHostContext(object presenter) => ((DocumentPresenter)presenter).Canvas;

        internal static object GetControlledSource(object controller) => ((DiffNodeController)controller).Controlled;

        internal static void AddControlChanged(object presenter, object handler) => ((MapPresenter)presenter).PositionChanged += (EventHandler)handler;

        /// <summary>
        /// A null args value passes through the cast as null.
        /// </summary>
        internal static void InvokeHandler(object handler, object sender, object args) => ((EventHandler)handler).Invoke(sender, (EventArgs)args);

        internal static object CombineHandlers(object first, object second)
        {
            return Delegate.Combine((Delegate)first, (Delegate)second);
        }

        internal static object RemoveHandler(object source, object value)
        {
            return Delegate.Remove((Delegate)source, (Delegate)value);
        }

        public event EventHandler ObjectChanged
        {
            // Delegate addition and subtraction keep one combined list, and removing the last
            // handler leaves changed null.
            add { changed = (EventHandler)changed + value; }
            remove { changed = (EventHandler)changed - value; }
        }
    }
}

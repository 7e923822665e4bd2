/*
 * Wraps a WinForms check box so it can be driven through the ICheckable, IClickable and
 * IEnableVisible interfaces. Each interface member is implemented explicitly and forwards to an
 * internal static helper, which casts its object argument to CheckBox or Control and then reads,
 * writes, subscribes to or unsubscribes from the inherited member of the same name. Because the
 * helpers are static and take object, other code in the assembly can call them with any control
 * instance, not only this one.
 */
using System;
using System.Windows.Forms;
using Controls.Checkable;
using Visibility;
using ClickableControls;

namespace CheckBoxControls
{
    public partial class CustomCheckBox : CheckBox, ICheckable, IClickable, IEnableVisible
    {
        public CustomCheckBox() : base()
        {
            // InitializeControl has an empty body, so construction leaves the base CheckBox
            // defaults unchanged.
            InitializeControl(this);
        }

        /// <summary>
        /// Subscribers added through ICheckable are attached to the base CheckedChanged event, so
        /// they fire whenever Checked changes, whether it is set through the interface or directly
        /// on the control.
        /// </summary>
        event EventHandler ICheckable.CheckedChanged
        {
            add { AddCheckedChangedHandler(this, value); }
            remove { RemoveCheckedChangedHandler(this, value); }
        }

        bool ICheckable.Checked
        {
            get { return GetChecked(this); }
            set { SetChecked(this, value); }
        }

        event EventHandler IClickable.Click
        {
            add { AddClickHandler(this, value); }
            remove { RemoveClickHandler(this, value); }
        }

        bool IEnableVisible.Enabled
        {
            get { return GetEnabled(this); }
            set { SetEnabled(this, value); }
        }

        bool IEnableVisible.Visible
        {
            get { return GetVisible(this); }
            set { SetVisible(this, value); }
        }

        event EventHandler IEnableVisible.EnabledChanged
        {
            add { AddEnabledChangedHandler(this, value); }
            remove { RemoveEnabledChangedHandler(this, value); }
        }

        event EventHandler IEnableVisible.VisibleChanged
        {
            add { AddVisibleChangedHandler(this, value); }
            remove { RemoveVisibleChangedHandler(this, value); }
        }

        /// <summary>
        /// The handler is cast to EventHandler. A null handler casts to null and adding it leaves
        /// the event unchanged, while a handler of another delegate type throws
        /// InvalidCastException.
        /// </summary>
        internal static void AddCheckedChangedHandler(object control, object handler)
        {
            ((CheckBox)control).CheckedChanged += (EventHandler)handler;
        }

        internal static void RemoveCheckedChangedHandler(object control, object handler)
        {
            ((CheckBox)control).CheckedChanged -= (EventHandler)handler;
        }

        internal static bool GetChecked(object control)
        {
            return ((CheckBox)control).Checked;
        }

        /// <summary>
        /// Setting Checked to its current value raises no CheckedChanged in the base control. A new
        /// value raises it for handlers attached through either path.
        /// </summary>
        internal static void SetChecked(object control, bool value)
        {
            ((CheckBox)control).Checked = value;
        }

        /// <summary>
        /// A control argument that is not a Control throws InvalidCastException here and in the
        /// other Control-casting helpers below.
        /// </summary>
        internal static void RemoveClickHandler(object control, object handler)
        {
            ((Control)control).Click -= (EventHandler)handler;
        }

        internal static bool GetEnabled(object control)
        {
            return ((Control)control).Enabled;
        }

        internal static void SetEnabled(object control, bool value)
        {
            ((Control)control).Enabled = value;
        }

        internal static bool GetVisible(object control)
        {
            return ((Control)control).Visible;
        }

        internal static void SetVisible(object control, bool value)
        {
            ((Control)control).Visible = value;
        }

        internal static void AddEnabledChangedHandler(object control, object handler)
        {
            ((Control)control).EnabledChanged += (EventHandler)handler;
        }

        internal static void RemoveEnabledChangedHandler(object control, object handler)
        {
            ((Control)control).EnabledChanged -= (EventHandler)handler;
        }

        internal static void InitializeControl(object control)
        {
        }

        internal static void AddClickHandler(object control, object handler)
        {
            ((Control)control).Click += (EventHandler)handler;
        }

        internal static void AddVisibleChangedHandler(object control, object handler)
        {
            ((Control)control).VisibleChanged += (EventHandler)handler;
        }

        internal static void RemoveVisibleChangedHandler(object control, object handler)
        {
            ((Control)control).VisibleChanged -= (EventHandler)handler;
        }
    }
}

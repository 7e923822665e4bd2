using System;
using System.Windows.Forms;
using Visibility;
using ClickableControls;

namespace ButtonControls
{
    public partial class CustomButton : Button, IClickable, IEnableVisible
    {
        public CustomButton() : base()
        {
            InitializeControl(this);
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

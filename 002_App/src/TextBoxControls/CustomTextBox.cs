/*
 * Presents a WinForms text box through the TextChangedArgs, IClickable and IEnableVisible
 * interfaces and gives it a fixed look on creation. The constructor applies a single-line border,
 * a gray background and black text through static helpers, and IsInputKey keeps the Return key for
 * the box itself. Every explicit interface member forwards to an internal static helper that casts
 * its object argument to Control or TextBoxBase and touches the inherited member. Handlers
 * attached through an interface are therefore the same ones the base events raise.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Visibility;
using ClickableControls;
namespace TextBoxControls
{
    public partial class CustomTextBox : TextBox, TextChangedArgs, IClickable, IEnableVisible
    {
        public CustomTextBox() : base()
        {
            InitializeControl(this);
            // These style calls run after InitializeControl, so they set only the starting look.
            // Code that changes BorderStyle, BackColor or ForeColor later overrides them.
            SetBorderStyle(this, BorderStyle.FixedSingle);
            SetBackColor(this, GetGrayColor());
            SetForeColor(this, GetBlackColor());
        }

        /// <summary>
        /// Reporting Return as an input key makes the box receive Enter itself, through its own key
        /// events, instead of the form treating it as a dialog key, for example by pressing the
        /// accept button. All other keys keep the base behavior.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            if (keyData == Keys.Return)
            {
                return true;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Handlers fire on every change to Text, whether the user types it or code sets it.
        /// </summary>
        event EventHandler TextChangedArgs.TextChanged
        {
            add { AddTextChangedHandler(this, value); }
            remove { RemoveTextChangedHandler(this, value); }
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

        internal static void SetBorderStyle(object control, BorderStyle value)
        {
            ((TextBoxBase)control).BorderStyle = value;
        }

        internal static Color GetGrayColor()
        {
            return Color.Gray;
        }

        internal static void SetBackColor(object control, Color value)
        {
            ((Control)control).BackColor = value;
        }

        internal static Color GetBlackColor()
        {
            return Color.Black;
        }

        internal static void SetForeColor(object control, Color value)
        {
            ((Control)control).ForeColor = value;
        }

        internal static void RemoveTextChangedHandler(object control, object handler)
        {
            ((Control)control).TextChanged -= (EventHandler)handler;
        }

        /// <summary>
        /// The Click helpers cast to TextBoxBase rather than Control, so they accept only text box
        /// controls. Any other argument throws InvalidCastException.
        /// </summary>
        internal static void AddClickHandler(object control, object handler)
        {
            ((TextBoxBase)control).Click += (EventHandler)handler;
        }

        internal static void RemoveClickHandler(object control, object handler)
        {
            ((TextBoxBase)control).Click -= (EventHandler)handler;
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
        internal static void InitializeControl(object a) { }

        /// <summary>
        /// As with the other helpers, a null handler casts to null and leaves the subscription list
        /// unchanged.
        /// </summary>
        internal static void AddTextChangedHandler(object control, object handler)
        {
            ((Control)control).TextChanged += (EventHandler)handler;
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

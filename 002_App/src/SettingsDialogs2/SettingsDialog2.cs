/*
 * A borderless popup form that shows a caller-supplied host control in a docked panel, placed
 * beside an anchor control on screen. The caller sets the host control and the anchor, and needs
 * an Owner, then calls Confirm. Confirm raises Confirmed, puts the host control into the panel,
 * places and shows the form, and pumps messages until isOpen turns false, so the caller is blocked
 * until the popup closes. Escape, Enter, deactivation or a direct call all lead to Dismiss, which
 * clears isOpen, gives focus back to the owner, hides the form and raises Dismissed. That ends the
 * loop, and the host control is then taken out of the panel.
 */
using System;
using System.Drawing;

namespace SettingsDialogs2
{
    public partial class SettingsDialog2 : System.Windows.Forms.Form
    {
        /// <summary>
        /// UpdatePosition writes X and Y into this one reused Point and then assigns it to
        /// Location.
        /// </summary>
        private Point popupLocation;
        private System.Windows.Forms.Panel containerPanel;
        private System.ComponentModel.Container components;
        private System.Windows.Forms.Control anchorControl;
        private System.Windows.Forms.Control hostControl;
        private DialogShortcuts.ShortcutFlags shortcutFlags;
        /// <summary>
        /// Shared by Confirm's message loop and Dismiss: the loop runs only while this is true, and
        /// Dismiss ends it by setting it to false.
        /// </summary>
        private bool isOpen;
        private EventHandler confirmedHandler;
        private EventHandler dismissedHandler;

        public SettingsDialog2()
        {
            Diagnostics2.Bootstrapper.Initialize();
            popupLocation = new Point(0, 0);
            components = null;
            anchorControl = null;
            hostControl = null;
            // Both shortcuts start enabled. ProcessCmdKey tests each bit on its own, so clearing
            // one flag leaves the other key working.
            shortcutFlags = DialogShortcuts.ShortcutFlags.EscCausesCancel | DialogShortcuts.ShortcutFlags.EnterCausesOk;
            isOpen = false;
            PrepareForm(this);
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.containerPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            this.containerPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.containerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.containerPanel.Location = new Point(0, 0);
            this.containerPanel.Name = Localization3.StringTable.GetFormatName(223220);
            this.containerPanel.Size = new Size(84, 48);
            this.containerPanel.TabIndex = 0;
            this.AutoScaleBaseSize = new Size(5, 13);
            this.ClientSize = new Size(84, 48);
            this.ControlBox = false;
            this.Controls.Add(this.containerPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = Localization3.StringTable.GetFormatName(223252);
            this.ShowInTaskbar = false;
            this.Text = Localization3.StringTable.GetFormatName(223290);
            this.Visible = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Deactivate += new EventHandler(HandleDeactivate);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(HandleLayout);
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.Control GetAnchor()
        {
            return this.anchorControl;
        }

        public void SetAnchor(System.Windows.Forms.Control control)
        {
            this.anchorControl = control;
        }

        public System.Windows.Forms.Control GetHostControl()
        {
            return this.hostControl;
        }

        public void SetHostControl(System.Windows.Forms.Control control)
        {
            this.hostControl = control;
        }

        /// <summary>
        /// Setting Size and Location in UpdatePosition can request layout. Suspending layout holds
        /// those requests, and ResumeLayout(false) releases them without forcing a layout pass at
        /// once.
        /// </summary>
        private void HandleLayout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            SuspendLayout();
            UpdatePosition();
            ResumeLayout(false);
        }

        private void UpdatePosition()
        {
            // The form takes the host control's size only when both controls are set, so the
            // filled panel fits the host.
            if (hostControl != null && anchorControl != null)
            {
                Size = hostControl.Size;
            }
            Rectangle anchorBounds = anchorControl.RectangleToScreen(anchorControl.ClientRectangle);
            // The screen used for the edges is the one holding the anchor's bottom-left corner.
            System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.FromPoint(new Point(anchorBounds.X, anchorBounds.Bottom));
            int screenLeft = screen.Bounds.X;
            int screenRight = screen.Bounds.X + screen.Bounds.Width;
            int screenBottom = screen.Bounds.Y + screen.Bounds.Height;
            int width = Width;
            int height = Height;
            // Example: screen X 0 to 1920, anchor from 1800 to 1900, popup width 200. Since
            // 1800+200 > 1920, the popup right-aligns to the anchor at 1700. If the point (1900,
            // 0) falls on another screen, it clamps to 1920-200 = 1720 instead.
            if (anchorBounds.X + width > screenRight)
            {
                if (!System.Windows.Forms.Screen.FromPoint(new Point(anchorBounds.X + anchorBounds.Width, 0)).Equals(screen))
                {
                    popupLocation.X = screenRight - width;
                }
                else
                {
                    popupLocation.X = anchorBounds.Right - width;
                }
            }
            else if (anchorBounds.X >= screenLeft)
            {
                popupLocation.X = anchorBounds.X;
            }
            else
            {
                popupLocation.X = screenLeft;
            }
            // Example: screen bottom 1080, anchor bottom 1050, height 48. Since 1098 > 1080, the
            // popup flips above the anchor to Y = anchor.Y - 48. The screen's top edge is not
            // checked.
            if (anchorBounds.Bottom + height > screenBottom)
            {
                popupLocation.Y = anchorBounds.Y - height;
            }
            else
            {
                popupLocation.Y = anchorBounds.Bottom;
            }
            Location = popupLocation;
        }

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // keyData must equal the bare key, so modified keys such as Shift+Escape do not match.
            // Either way, the key is still passed to the base and its result returned.
            if ((shortcutFlags & DialogShortcuts.ShortcutFlags.EscCausesCancel) == DialogShortcuts.ShortcutFlags.EscCausesCancel && keyData == System.Windows.Forms.Keys.Escape)
            {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
                Dismiss();
            }
            if ((shortcutFlags & DialogShortcuts.ShortcutFlags.EnterCausesOk) == DialogShortcuts.ShortcutFlags.EnterCausesOk && keyData == System.Windows.Forms.Keys.Return)
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Dismiss();
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        public DialogShortcuts.ShortcutFlags GetShortcutFlags()
        {
            return this.shortcutFlags;
        }

        public void SetShortcutFlags(DialogShortcuts.ShortcutFlags flags)
        {
            this.shortcutFlags = flags;
        }

        /// <summary>
        /// Focus moving to any other window closes the popup.
        /// </summary>
        private void HandleDeactivate(object sender, EventArgs e)
        {
            Dismiss();
        }

        public void Confirm()
        {
            // A second Confirm while the popup is open returns at once, so only one message loop
            // runs.
            if (isOpen)
            {
                return;
            }
            if (GetHostControl() == null)
            {
                throw new ApplicationException(Localization3.StringTable.GetFormatName(223328));
            }
            if (GetAnchor() == null)
            {
                throw new ApplicationException(Localization3.StringTable.GetFormatName(223372));
            }
            if (Owner == null)
            {
                throw new ApplicationException(Localization3.StringTable.GetFormatName(223418));
            }
            // Set after the checks, so a Confirm that throws leaves the popup closed.
            isOpen = true;
            OnConfirmed(EventArgs.Empty);
        }

        public void Dismiss()
        {
            // Deactivate also fires after Hide and owner activation, so this guard keeps a
            // dismissal from raising Dismissed twice; it is cleared before OnDismissed for that.
            if (isOpen)
            {
                isOpen = false;
                OnDismissed(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Confirmed handlers run before the host control is added and before the form is shown or
        /// placed.
        /// </summary>
        protected virtual void OnConfirmed(System.EventArgs e)
        {
            if (confirmedHandler != null)
            {
                confirmedHandler(this, e);
            }
            containerPanel.Controls.Add(hostControl);
            try
            {
                UpdatePosition();
                Show();
                // DoEvents lets key presses and Deactivate reach Dismiss, which is the only way
                // out of the loop. Sleep(1) gives up the CPU between passes.
                while (isOpen)
                {
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(1);
                }
            }
            finally
            {
                // Runs even when UpdatePosition or Show throws, so the host control never stays
                // inside this panel.
                containerPanel.Controls.Remove(hostControl);
            }
        }

        /// <summary>
        /// Called from inside Confirm's loop, so Dismissed handlers run while the host control is
        /// still in the panel. It is removed only after they return and the loop ends.
        /// </summary>
        protected virtual void OnDismissed(System.EventArgs e)
        {
            // Owner is checked for null only in Confirm; Dismiss reaches here only while isOpen is
            // true, which Confirm sets once its checks have passed.
            Owner.Activate();
            this.Hide();
            if (this.dismissedHandler != null)
            {
                this.dismissedHandler(this, e);
            }
        }

        public event System.EventHandler Confirmed
        {
            add
            {
                // Delegate.Remove yields null once the last handler is gone, which is why
                // OnConfirmed and OnDismissed check for null before invoking.
                this.confirmedHandler = (System.EventHandler)global::System.Delegate.Combine(this.confirmedHandler, value);
            }
            remove
            {
                this.confirmedHandler = (System.EventHandler)global::System.Delegate.Remove(this.confirmedHandler, value);
            }
        }

        public event System.EventHandler Dismissed
        {
            add
            {
                this.dismissedHandler = (System.EventHandler)global::System.Delegate.Combine(this.dismissedHandler, value);
            }
            remove
            {
                this.dismissedHandler = (System.EventHandler)global::System.Delegate.Remove(this.dismissedHandler, value);
            }
        }
        internal static void PrepareForm(object a) { }
    }
}

/*
 * Keeps a borderless, half-transparent top-level form over the client area of an ObjectListView so
 * that a Painter can draw on top of the list without being one of its child controls. AttachTarget
 * subscribes to events on the list, on every ancestor control, on the owning form, and on any MDI
 * parent and MDI client. Each of those events does one of three things: it moves the overlay onto
 * the list's screen rectangle (UpdateBounds), it parks the overlay far off-screen (ParkOffscreen),
 * or it rebuilds every subscription when the control tree changes. The isShown, isResizing and
 * wasShownBeforeResize flags are shared across the handlers and decide whether a move is applied.
 * UnbindHandlers removes what AttachTarget added and runs on re-attach, when the list is disposed,
 * and when the form is disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using App.Rendering2;
using Platform;

namespace ListViewOverlays
{
    internal partial class OverlayForm : Form
    {
        /// <summary>
        /// Painter that OnPaint draws with and ApplyOpacity reads; set by AttachTarget and left in
        /// place by UnbindHandlers.
        /// </summary>
        internal object painter;

        /// <summary>
        /// ObjectListView the overlay tracks; null before AttachTarget and after UnbindHandlers,
        /// which makes OnPaint draw nothing.
        /// </summary>
        private object target;

        /// <summary>
        /// True between the owner's ResizeBegin and ResizeEnd; while set, RefreshVisibility will
        /// not bring the overlay back.
        /// </summary>
        private bool isResizing;

        /// <summary>
        /// True when the overlay sits over the list, false when it is parked off-screen;
        /// UpdateBounds moves the form only while this is true.
        /// </summary>
        private bool isShown;

        /// <summary>
        /// Copy of isShown taken at ResizeBegin, before SizeChanged parks the form, so ResizeEnd
        /// knows whether to show it again.
        /// </summary>
        private bool wasShownBeforeResize;

        /// <summary>
        /// The owner form whose events were subscribed, kept apart from Owner so that
        /// UnbindHandlers unsubscribes from the same form even if Owner is changed later.
        /// </summary>
        private object ownerForm;

        /// <summary>
        /// MDI parent of the owner form, or null; when set, moving the owner parks the overlay
        /// instead of following it.
        /// </summary>
        private object mdiParent;

        /// <summary>
        /// Parent chain of the target from nearest to outermost, recorded at attach time so the
        /// same controls can be unsubscribed later.
        /// </summary>
        private List<Control> ancestors;

        /// <summary>
        /// First MdiClient found among the MDI parent's controls; OnPaint clips to its client area.
        /// </summary>
        private object mdiClient;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public OverlayForm()
        {
            // Runs before any property is set on the form.
            InitializeRuntime();
            InitializeInstance(this);
            SetName(this, Localization3.StringTable.GetFormatName(180664));
            SetText(this, Localization3.StringTable.GetFormatName(180696));
            // Zero size until UpdateBounds places the form over the list.
            SetClientSize(this, new Size(0, 0));
            SetControlBox(this, false);
            SetBorderStyle(this, FormBorderStyle.None);
            SetSizeGripStyle(this, SizeGripStyle.Hide);
            // Manual start position so the bounds set by UpdateBounds and ParkOffscreen are not
            // overridden when the form is shown.
            SetStartPosition(this, FormStartPosition.Manual);
            SetMaximizeBox(this, false);
            SetMinimizeBox(this, false);
            SetShowIcon(this, false);
            SetShowInTaskbar(this, false);
            SetBorderStyle(this, FormBorderStyle.None);
            // The overlay cannot be selected, so it does not take focus away from the list
            // underneath.
            SetControlStyle(this, ControlStyles.Selectable, false);
            // Starting opacity only; ApplyOpacity replaces it once a target is attached.
            SetOpacity(this, 0.5);
            SetBackColor(this, MakeColor(255, 254, 254, 254));
            // The back colour becomes the transparency key, so every pixel the painter leaves
            // unpainted shows whatever lies under the overlay.
            SetTransparencyKey(this, GetBackColor(this));
            ParkOffscreen();
            // Called last, after every window property above has been set.
            ConfigureWindow(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // Only on explicit disposal: detaching from the list, owner and ancestors stops their
            // events from calling into a disposed form.
            if (disposing)
            {
                UnbindHandlers();
            }
            base.Dispose(disposing);
        }

        protected override CreateParams CreateParams
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // WinForms reads these parameters when it creates the window handle, so the bits
                // added here affect only handles created after this point.
                CreateParams parameters = base.CreateParams;
                // Two extra extended-style bits (32, then 128) are ORed in, keeping whatever
                // styles the base form already set.
                SetExStyle(parameters, GetExStyle(parameters) | 32);
                SetExStyle(parameters, GetExStyle(parameters) | 128);
                return parameters;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AttachTarget(ObjectListView listView, Painter newPainter)
        {
            // A previous target is detached first, so re-attaching never leaves two sets of
            // handlers subscribed.
            if (target != null)
            {
                UnbindHandlers();
            }
            target = listView;
            painter = newPainter;
            mdiClient = null;
            mdiParent = null;
            // Passing null leaves the overlay detached; painter is still stored, but no events are
            // subscribed and the opacity is not recalculated.
            if (target == null)
            {
                return;
            }
            AddDisposedHandler(target, new EventHandler(HandleTargetDisposed));
            AddLocationChangedHandler(target, new EventHandler(HandleTargetLocationChanged));
            AddSizeChangedHandler(target, new EventHandler(HandleTargetSizeChanged));
            AddVisibleChangedHandler(target, new EventHandler(HandleTargetVisibleChanged));
            // A parent change on the list itself means the recorded ancestor chain is stale, so
            // HandleParentChanged rebuilds everything.
            AddParentChangedHandler(target, new EventHandler(HandleParentChanged));
            if (ancestors == null)
            {
                // UnbindHandlers sets this list to null, so after a re-attach a fresh list is
                // built here rather than appended to.
                ancestors = new List<Control>();
            }
            Control parent = (Control)GetParent(target);
            // Walks up to the top-level control; for a list inside a Panel inside a Form, the list
            // ends up as [Panel, Form].
            while (parent != null)
            {
                ancestors.Add(parent);
                parent = (Control)GetParent(parent);
            }
            foreach (Control ancestor in ancestors)
            {
                AddParentChangedHandler(ancestor, new EventHandler(HandleParentChanged));
                // Changing tabs can hide the list without raising its VisibleChanged event, so tab
                // controls in the chain also park the overlay.
                TabControl tabControl = ancestor as TabControl;
                if (tabControl != null)
                {
                    AddTabSelectedHandler(tabControl, new TabControlEventHandler(HandleTabSelected));
                }
            }
            // The form that contains the list becomes the overlay's owner, and the same reference
            // is kept in ownerForm for unbinding later.
            SetOwner(this, GetParentForm(target));
            ownerForm = GetOwner(this);
            if (GetOwner(this) != null)
            {
                AddLocationChangedHandler(GetOwner(this), new EventHandler(HandleOwnerLocationChanged));
                AddSizeChangedHandler(GetOwner(this), new EventHandler(HandleOwnerSizeChanged));
                AddResizeBeginHandler(GetOwner(this), new EventHandler(HandleOwnerResizeBegin));
                AddResizeEndHandler(GetOwner(this), new EventHandler(HandleOwnerResizeEnd));
                // When the owner is top-most, the overlay is also handed to MakeTopMost.
                if (IsTopMost(GetOwner(this)))
                {
                    CheckWindowState(this);
                }
                // Inside an MDI container, the container's moves and resizes also need handling,
                // so the same four handlers are attached to it.
                mdiParent = GetMdiParent(GetOwner(this));
                if (mdiParent != null)
                {
                    AddLocationChangedHandler(mdiParent, new EventHandler(HandleOwnerLocationChanged));
                    AddSizeChangedHandler(mdiParent, new EventHandler(HandleOwnerSizeChanged));
                    AddResizeBeginHandler(mdiParent, new EventHandler(HandleOwnerResizeBegin));
                    AddResizeEndHandler(mdiParent, new EventHandler(HandleOwnerResizeEnd));
                    IEnumerator items = (IEnumerator)GetControlEnumerator(GetControls(mdiParent));
                    try
                    {
                        while (MoveNextItem(items))
                        {
                            Control child = (Control)GetCurrent(items);
                            // Assigned on every pass, so mdiClient remains null if the MDI parent
                            // holds no MdiClient.
                            mdiClient = child as MdiClient;
                            if (mdiClient != null)
                            {
                                break;
                            }
                        }
                    }
                    finally
                    {
                        // The enumerator is disposed only when it implements IDisposable, and this
                        // runs even if the loop throws.
                        IDisposable disposable = items as IDisposable;
                        if (disposable != null) DisposeItem(disposable);
                    }
                    if (mdiClient != null)
                    {
                        AddClientSizeChangedHandler(mdiClient, new EventHandler(HandleMdiClientSizeChanged));
                    }
                }
            }
            // Runs after the painter and target are stored, because it reads both.
            ApplyOpacity();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleMdiClientSizeChanged(object sender, EventArgs e)
        {
            // The MDI client's visible area changed, so the bounds are refreshed and the form is
            // repainted to apply the new clip in OnPaint.
            UpdateBounds();
            InvalidateControl(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ParkOffscreen()
        {
            // Does nothing when already parked; otherwise moves the form to a 1x1 rectangle at
            // (-10000, -10000), well outside any normal screen, rather than hiding it.
            if (isShown)
            {
                isShown = false;
                SetBounds(this, new Rectangle(-10000, -10000, 1, 1));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RefreshVisibility()
        {
            // Shows the overlay only if it is parked and no owner resize is in progress; calling
            // it when already shown does nothing.
            bool show = !isShown && !isResizing;
            if (show)
            {
                isShown = true;
                // UpdateBounds checks isShown, so the flag has to be set before this call.
                UpdateBounds();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UnbindHandlers()
        {
            if (target != null)
            {
                // Removal works with new delegate instances because delegates compare equal when
                // they share the same target object and method.
                RemoveDisposedHandler(target, new EventHandler(HandleTargetDisposed));
                RemoveLocationChangedHandler(target, new EventHandler(HandleTargetLocationChanged));
                RemoveSizeChangedHandler(target, new EventHandler(HandleTargetSizeChanged));
                RemoveVisibleChangedHandler(target, new EventHandler(HandleTargetVisibleChanged));
                RemoveParentChangedHandler(target, new EventHandler(HandleParentChanged));
                // Clearing target here is why HandleParentChanged saves it before calling this
                // method.
                target = null;
            }
            if (ancestors != null)
            {
                foreach (Control ancestor in ancestors)
                {
                    // Unsubscribes each control recorded at attach time, even if it has since left
                    // the list's parent chain.
                    RemoveParentChangedHandler(ancestor, new EventHandler(HandleParentChanged));
                    TabControl tabControl = ancestor as TabControl;
                    if (tabControl != null)
                    {
                        RemoveTabSelectedHandler(tabControl, new TabControlEventHandler(HandleTabSelected));
                    }
                }
                ancestors = null;
            }
            if (ownerForm != null)
            {
                RemoveLocationChangedHandler(ownerForm, new EventHandler(HandleOwnerLocationChanged));
                RemoveSizeChangedHandler(ownerForm, new EventHandler(HandleOwnerSizeChanged));
                RemoveResizeBeginHandler(ownerForm, new EventHandler(HandleOwnerResizeBegin));
                RemoveResizeEndHandler(ownerForm, new EventHandler(HandleOwnerResizeEnd));
                ownerForm = null;
            }
            if (mdiParent != null)
            {
                // Removes the handlers from the MDI parent separately, since AttachTarget
                // subscribed them to both the owner and the MDI parent.
                RemoveLocationChangedHandler(mdiParent, new EventHandler(HandleOwnerLocationChanged));
                RemoveSizeChangedHandler(mdiParent, new EventHandler(HandleOwnerSizeChanged));
                RemoveResizeBeginHandler(mdiParent, new EventHandler(HandleOwnerResizeBegin));
                RemoveResizeEndHandler(mdiParent, new EventHandler(HandleOwnerResizeEnd));
                mdiParent = null;
            }
            if (mdiClient != null)
            {
                RemoveClientSizeChangedHandler(mdiClient, new EventHandler(HandleMdiClientSizeChanged));
                mdiClient = null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleTargetDisposed(object sender, EventArgs e)
        {
            // Once the list is disposed, every subscription is dropped and target becomes null, so
            // OnPaint draws nothing from then on.
            UnbindHandlers();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleOwnerResizeBegin(object sender, EventArgs e)
        {
            isResizing = true;
            // Records whether the overlay was shown before the resize parks it. Example: shown at
            // ResizeBegin, so wasShownBeforeResize is true; SizeChanged parks it; ResizeEnd then
            // calls RefreshVisibility, which shows it again.
            wasShownBeforeResize = isShown;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleOwnerResizeEnd(object sender, EventArgs e)
        {
            isResizing = false;
            // An overlay that was already parked when the resize started stays parked.
            if (!wasShownBeforeResize)
            {
                return;
            }
            RefreshVisibility();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleOwnerLocationChanged(object sender, EventArgs e)
        {
            // A plain owner form is followed directly; inside an MDI parent, the overlay is parked
            // instead.
            if (mdiParent == null)
            {
                UpdateBounds();
            }
            else
            {
                ParkOffscreen();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleOwnerSizeChanged(object sender, EventArgs e)
        {
            // Any size change of the owner or MDI parent parks the overlay; it comes back through
            // RefreshVisibility, for example at ResizeEnd.
            ParkOffscreen();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleTargetLocationChanged(object sender, EventArgs e)
        {
            if (isShown)
            {
                UpdateBounds();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleTargetSizeChanged(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleTabSelected(object sender, TabControlEventArgs e)
        {
            // Parks the overlay on any tab change in the ancestor chain, since the list may now be
            // on a hidden page.
            ParkOffscreen();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleParentChanged(object sender, EventArgs e)
        {
            // Target and painter are read before UnbindHandlers clears target, then re-attached so
            // the ancestor chain, owner and MDI links are rebuilt for the new tree.
            ObjectListView listView = (ObjectListView)target;
            Painter currentPainter = (Painter)painter;
            UnbindHandlers();
            AttachTarget(listView, currentPainter);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleTargetVisibleChanged(object sender, EventArgs e)
        {
            // Follows the list's own Visible flag: parked when the list is hidden, and brought
            // back, subject to the resize check, when it becomes visible.
            if (IsVisible(target))
            {
                RefreshVisibility();
            }
            else
            {
                ParkOffscreen();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnPaint(PaintEventArgs e)
        {
            // Nothing is drawn until both a target and a painter are attached, so the
            // transparency-key back colour leaves the whole form see-through.
            if (target == null || painter == null)
            {
                return;
            }
            Graphics graphics = (Graphics)GetGraphics(e);
            // The rendering hint and smoothing mode come from ObjectListView's static settings.
            SetTextRenderingHint(graphics, GetTextRenderingHint());
            SetSmoothingMode(graphics, GetSmoothingMode());
            if (mdiClient != null)
            {
                // Converts the MDI client's client area to screen coordinates and then into the
                // list's client coordinates, and intersects the clip with it, so drawing outside
                // the MDI client's visible area is cut off.
                Rectangle screenBounds = ToScreenRectangle(mdiClient, GetClientRectangle(mdiClient));
                Rectangle clientBounds = ToClientRectangle(target, screenBounds);
                SetClipRegion(graphics, clientBounds, CombineMode.Intersect);
            }
            // The overlay covers exactly the list's client area, so the list's client coordinates
            // also work as the overlay's own coordinates for the painter.
            DrawPainter(painter, target, graphics, GetClientRectangle(target));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected new void UpdateBounds()
        {
            // A parked overlay stays where it is, so events that move the list do not bring it
            // back on screen.
            if (!isShown)
            {
                return;
            }
            Rectangle bounds = GetClientRectangle(target);
            // Origin set to (0,0) before conversion; for a 300x200 client area whose top-left
            // corner is at screen point (500,400), the form's bounds become (500,400,300,200).
            bounds.X = 0;
            bounds.Y = 0;
            SetBounds(this, ToScreenRectangle(target, bounds));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ApplyOpacity()
        {
            // An AlphaSource painter supplies its own alpha; otherwise the list's
            // OverlayTransparency is used, which needs target to be non-null.
            AlphaSource alphaSource = painter as AlphaSource;
            if (alphaSource != null)
            {
                // The 0–255 alpha is scaled to Form.Opacity's 0–1 range; for example, 128 / 255f
                // is about 0.502.
                SetOpacity(this, GetOpacityValue(alphaSource) / 255f);
            }
            else
            {
                SetOpacity(this, GetTargetAlpha(target) / 255f);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void WndProc(ref Message m)
        {
            int message = m.Msg;
            // Message 132 is answered with -1 and never reaches the base handler; every other
            // message gets default handling.
            if (message == 132)
            {
                m.Result = ToIntPtr(-1);
                return;
            }
            base.WndProc(ref m);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeRuntime()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetName(object control, object name)
        {
            ((Control)control).Name = (string)name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetText(object control, object text)
        {
            ((Control)control).Text = (string)text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetClientSize(object form, Size size)
        {
            ((Form)form).ClientSize = size;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlBox(object form, bool value)
        {
            ((Form)form).ControlBox = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetBorderStyle(object form, FormBorderStyle style)
        {
            ((Form)form).FormBorderStyle = style;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSizeGripStyle(object form, SizeGripStyle style)
        {
            ((Form)form).SizeGripStyle = style;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetStartPosition(object form, FormStartPosition position)
        {
            ((Form)form).StartPosition = position;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMaximizeBox(object form, bool value)
        {
            ((Form)form).MaximizeBox = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMinimizeBox(object form, bool value)
        {
            ((Form)form).MinimizeBox = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetShowIcon(object form, bool value)
        {
            ((Form)form).ShowIcon = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetShowInTaskbar(object form, bool value)
        {
            ((Form)form).ShowInTaskbar = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlStyle(object control, ControlStyles style, bool value)
        {
            ((OverlayForm)control).SetStyle(style, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetOpacity(object form, double opacity)
        {
            ((Form)form).Opacity = opacity;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color MakeColor(int alpha, int red, int green, int blue)
        {
            return Color.FromArgb(alpha, red, green, blue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetBackColor(object control, Color color)
        {
            ((Control)control).BackColor = color;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color GetBackColor(object control)
        {
            return ((Control)control).BackColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTransparencyKey(object form, Color color)
        {
            ((Form)form).TransparencyKey = color;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ConfigureWindow(object form)
        {
            // Passes the form to a native helper and does not change any of the form's properties
            // here.
            Interop.NativeMethods.ShowWithoutActivate(form);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetExStyle(object parameters)
        {
            return ((CreateParams)parameters).ExStyle;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetExStyle(object parameters, int exStyle)
        {
            ((CreateParams)parameters).ExStyle = exStyle;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddDisposedHandler(object component, object handler)
        {
            ((Component)component).Disposed += (EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddLocationChangedHandler(object control, object handler)
        {
            ((Control)control).LocationChanged += (EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddSizeChangedHandler(object control, object handler)
        {
            ((Control)control).SizeChanged += (EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddParentChangedHandler(object control, object handler)
        {
            ((Control)control).ParentChanged += (EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetParent(object control)
        {
            return ((Control)control).Parent;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetParentForm(object control)
        {
            return ((Control)control).FindForm();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetOwner(object form, object owner)
        {
            ((Form)form).Owner = (Form)owner;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetOwner(object form)
        {
            return ((Form)form).Owner;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddResizeBeginHandler(object form, object handler)
        {
            ((Form)form).ResizeBegin += (EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddResizeEndHandler(object form, object handler)
        {
            ((Form)form).ResizeEnd += (EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsTopMost(object form)
        {
            return ((Form)form).TopMost;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CheckWindowState(object form)
        {
            // Forwards to the native helper and returns its result, which AttachTarget does not
            // use.
            return Interop.NativeMethods.MakeTopMost(form);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMdiParent(object form)
        {
            return ((Form)form).MdiParent;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetControls(object control)
        {
            return ((Control)control).Controls;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetControlEnumerator(object collection)
        {
            // Control.ControlCollection derives from ArrangedElementCollection, so the Controls
            // object returned by GetControls can be cast here.
            return ((ArrangedElementCollection)collection).GetEnumerator();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrent(object enumerator)
        {
            return ((IEnumerator)enumerator).Current;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool MoveNextItem(object enumerator)
        {
            return ((IEnumerator)enumerator).MoveNext();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeItem(object item)
        {
            ((IDisposable)item).Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddClientSizeChangedHandler(object control, object handler)
        {
            ((Control)control).ClientSizeChanged += (EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvalidateControl(object control)
        {
            ((Control)control).Invalidate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetBounds(object control, Rectangle bounds)
        {
            ((Control)control).Bounds = bounds;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveDisposedHandler(object component, object handler)
        {
            ((Component)component).Disposed -= (EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveLocationChangedHandler(object control, object handler)
        {
            ((Control)control).LocationChanged -= (EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveSizeChangedHandler(object control, object handler)
        {
            ((Control)control).SizeChanged -= (EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveParentChangedHandler(object control, object handler)
        {
            ((Control)control).ParentChanged -= (EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveTabSelectedHandler(object tabControl, object handler)
        {
            ((TabControl)tabControl).Selected -= (TabControlEventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveResizeBeginHandler(object form, object handler)
        {
            ((Form)form).ResizeBegin -= (EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveResizeEndHandler(object form, object handler)
        {
            ((Form)form).ResizeEnd -= (EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveClientSizeChangedHandler(object control, object handler)
        {
            ((Control)control).ClientSizeChanged -= (EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsVisible(object control)
        {
            return ((Control)control).Visible;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGraphics(object paintEventArgs)
        {
            return ((PaintEventArgs)paintEventArgs).Graphics;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static TextRenderingHint GetTextRenderingHint()
        {
            // Taken from ObjectListView, so the overlay draws with the same text rendering hint as
            // the list.
            return ObjectListView.GetTextRenderingHint();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTextRenderingHint(object graphics, TextRenderingHint hint)
        {
            ((Graphics)graphics).TextRenderingHint = hint;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SmoothingMode GetSmoothingMode()
        {
            // Taken from ObjectListView, so the overlay draws with the same smoothing mode as the
            // list.
            return ObjectListView.GetSmoothingMode();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSmoothingMode(object graphics, SmoothingMode mode)
        {
            ((Graphics)graphics).SmoothingMode = mode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Rectangle GetClientRectangle(object control)
        {
            return ((Control)control).ClientRectangle;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Rectangle ToScreenRectangle(object control, Rectangle rectangle)
        {
            // Converts from the control's client coordinates to screen coordinates; UpdateBounds
            // and OnPaint depend on this direction.
            return ((Control)control).RectangleToScreen(rectangle);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Rectangle ToClientRectangle(object control, Rectangle rectangle)
        {
            // Converts screen coordinates back into the control's client coordinates, the reverse
            // of ToScreenRectangle.
            return ((Control)control).RectangleToClient(rectangle);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetClipRegion(object graphics, Rectangle rectangle, CombineMode mode)
        {
            ((Graphics)graphics).SetClip(rectangle, mode);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DrawPainter(object painterObject, object listView, object graphics, Rectangle bounds)
        {
            ((Painter)painterObject).Draw((ObjectListView)listView, (Graphics)graphics, bounds);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetTargetAlpha(object listView)
        {
            // Alpha in the same 0–255 scale that ApplyOpacity divides by 255.
            return ((ObjectListView)listView).OverlayTransparency;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetOpacityValue(object alphaSource)
        {
            // Expected on the same 0–255 scale as OverlayTransparency, since ApplyOpacity treats
            // both values the same way.
            return ((AlphaSource)alphaSource).GetOpacity();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static IntPtr ToIntPtr(int value)
        {
            // Used by WndProc to build the message result; -1 becomes an IntPtr holding -1.
            return (IntPtr)value;
        }
        internal static void InitializeInstance(object a) { }
    }
}

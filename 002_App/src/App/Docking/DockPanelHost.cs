/*
 * Hosts one of two layouts in a dock panel and swaps between them: a tabbed layout or a split
 * layout, both built from the same three controls. Every switch (ShowSplitLayout, UpdateLayout,
 * Synchronize) runs the same sequence: detach the LayoutChanged handler from the current layout,
 * empty the dock panel, create or reuse the target layout, subscribe, add it to the panel, refresh
 * the controlled layout and repaint. Two check groups drive the switching: a checked item in the
 * panel group selects the tabbed layout, and one in the toggle group selects the split layout.
 * Until SetDockPanel supplies a panel, every switch returns without doing anything.
 */
using System.Runtime.CompilerServices;
using global::Controls.Checkable;

namespace App.Docking
{
    public partial class DockPanelHost : Controllers.IController<SplitLayouts.SplitLayout>
    {
        /// <summary>
        /// Current inner layout: read from the active layout's CurrentLayout on each refresh, or
        /// set directly by AttachTo until the next refresh overwrites it.
        /// </summary>
        private object controlled;
        /// <summary>
        /// Whichever of splitLayout or tabbedLayout is currently inside the dock panel; null until
        /// the first switch.
        /// </summary>
        private object activeLayout;
        /// <summary>
        /// Handler for the split layout being shown, stored as an object and invoked through
        /// RaiseEvent when it is non-null.
        /// </summary>
        private object splitShown;
        private object visibilityChanged;
        private object splitLayout;
        private object tabbedLayout;
        /// <summary>
        /// Invoked after RefreshControlled has replaced the controlled layout.
        /// </summary>
        private object controlledChanged;
        /// <summary>
        /// Only stored and returned; no code in this class reads it.
        /// </summary>
        private bool enabled;
        private ControlGroups.CheckGroup panelState;
        private ControlGroups.CheckGroup toggleState;
        private System.Windows.Forms.Panel dockPanel;
        private System.Windows.Forms.Control firstControl;
        private System.Windows.Forms.Control secondControl;
        private System.Windows.Forms.Control thirdControl;

        public bool Enabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return enabled;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                enabled = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AttachTo(SplitLayouts.SplitLayout layout)
        {
            controlled = layout;
        }

        public SplitLayouts.SplitLayout Controlled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (SplitLayouts.SplitLayout)controlled; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public ControlGroups.CheckGroup GetPanelState() => panelState;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        private void SetPanelState(ControlGroups.CheckGroup value) => panelState = value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public ControlGroups.CheckGroup GetToggleState() => toggleState;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        private void SetToggleState(ControlGroups.CheckGroup value) => toggleState = value;

        public event System.EventHandler LayoutActivated;

        public event System.EventHandler ContentChanged;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public System.Windows.Forms.Panel GetDockPanel() => dockPanel;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public void SetDockPanel(System.Windows.Forms.Panel value) => dockPanel = value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        private System.Windows.Forms.Control GetFirstControl() => firstControl;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        private void SetFirstControl(System.Windows.Forms.Control value) => firstControl = value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        private System.Windows.Forms.Control GetSecondControl() => secondControl;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        private void SetSecondControl(System.Windows.Forms.Control value) => secondControl = value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        private System.Windows.Forms.Control GetThirdControl() => thirdControl;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        private void SetThirdControl(System.Windows.Forms.Control value) => thirdControl = value;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public bool IsTabbedViewActive()
        {
            // The tabbed view counts as active only when it exists and is still parented to the
            // dock panel; after a switch to the split layout, clearing the panel's controls leaves
            // its parent unset, so this returns false.
            bool detached = tabbedLayout == null || GetParent(tabbedLayout) != GetDockPanel();
            if (detached)
            {
                return false;
            }
            // Once attached, the answer comes from whether the tabbed layout's third tab is
            // active.
            return IsSurfaceReady(tabbedLayout);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DockPanelHost(System.Windows.Forms.Control first, System.Windows.Forms.Control second, System.Windows.Forms.Control third)
        {
            // Bootstrap initialization runs before any state is assigned.
            InitializeHost();
            InitializeBase(this);
            // The three controls are stored once and reused each time a layout is built, so both
            // layouts wrap the same instances.
            SetFirstControl(first);
            SetSecondControl(second);
            SetThirdControl(third);
            SetPanelState(new ControlGroups.CheckGroup());
            // Each group gets its own handler: the panel group leads to the tabbed layout, the
            // toggle group to the split layout.
            GetPanelState().Action += new App.Delegates.SenderEventHandler<global::Controls.Checkable.ICheckable>(OnPanelStateAction);
            SetToggleState(new ControlGroups.CheckGroup());
            GetToggleState().Action += new App.Delegates.SenderEventHandler<global::Controls.Checkable.ICheckable>(OnToggleStateAction);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnToggleStateAction(global::Controls.Checkable.ICheckable item)
        {
            // The group may report both checking and unchecking; only a checked item triggers the
            // switch, so clearing a box leaves the layout alone.
            if (!IsChecked(item))
            {
                return;
            }
            ShowSplitLayout();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetActive(bool active = true)
        {
            // Forces the tabbed layout into the panel first, so tabbedLayout is non-null
            // afterwards whenever a dock panel exists; the null check still covers the case where
            // no panel is set and UpdateLayout returns early.
            UpdateLayout();
            if (tabbedLayout != null)
            {
                ReleaseSurface(tabbedLayout);
            }
            // Runs after UpdateLayout, whose own SetVisibility(false) it then overrides with the
            // caller's value.
            SetVisibility(active);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowSplitLayout()
        {
            if (GetDockPanel() == null)
            {
                return;
            }
            // A freshly created handler is equal to the subscribed one because delegates compare
            // by target and method, so this removes the earlier subscription and prevents handlers
            // from piling up across switches.
            if (activeLayout != null)
            {
                UnsubscribeLayoutChanged(activeLayout, new System.EventHandler(OnLayoutChanged));
            }
            // Clearing detaches whichever layout was shown, so the panel holds only the new layout
            // once it is added.
            ClearControls(GetControls(GetDockPanel()));
            // The split layout is created lazily and then reused; it takes the dock panel's
            // background color and fills the panel.
            if (splitLayout == null)
            {
                splitLayout = new LayoutBuilders.SplitLayoutBuilder(GetFirstControl(), GetSecondControl(), GetThirdControl());
                SetBackColor(splitLayout, GetBackColor(GetDockPanel()));
                SetDock(splitLayout, System.Windows.Forms.DockStyle.Fill);
            }
            // Despite its name, the helper calls BuildLayout on the builder, so the split
            // arrangement is rebuilt on every switch, including on reuse.
            DisposeLayout(splitLayout);
            activeLayout = splitLayout;
            SubscribeLayoutChanged(activeLayout, new System.EventHandler(OnLayoutChanged));
            AddControl(GetControls(GetDockPanel()), activeLayout);
            // Visibility is turned off before the controlled layout is refreshed, so
            // visibilityChanged fires ahead of controlledChanged.
            SetVisibility(false);
            RefreshControlled();
            InvalidateControl(activeLayout);
            if (splitShown != null)
            {
                RaiseEvent(splitShown, this, null);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Synchronize()
        {
            // Without a dock panel the stored settings are not read and no layout is created.
            if (GetDockPanel() == null)
            {
                return;
            }
            if (activeLayout != null)
            {
                UnsubscribeLayoutChanged(activeLayout, new System.EventHandler(OnLayoutChanged));
            }
            ClearControls(GetControls(GetDockPanel()));
            // The default layout kind from the viewer settings in the launcher's resource table
            // picks the layout; TabbedOne selects tabbed, and any other value selects split.
            if (GetDefaultLayout(SollaBex2.SollaBexLauncher.GetResources()[Indexing.ResourceIndex.ViewerSettings] as Localization2.ViewerSettings) == global::Ui.Layouts.ILayoutKind.TabbedOne)
            {
                // Unlike the other switches, this always builds a new layout and replaces the
                // cached one instead of reusing it.
                tabbedLayout = new TabbedLayouts.TabbedLayout(GetFirstControl(), GetSecondControl(), GetThirdControl());
                SetBackColor(tabbedLayout, GetBackColor(GetDockPanel()));
                activeLayout = tabbedLayout;
                // The check groups are set to match the chosen layout: tabbed checks the panel
                // group and clears the toggle group, and split does the reverse.
                SetPanelFlag(GetPanelState(), true);
                SetPanelFlag(GetToggleState(), false);
            }
            else
            {
                splitLayout = new LayoutBuilders.SplitLayoutBuilder(GetFirstControl(), GetSecondControl(), GetThirdControl());
                SetBackColor(splitLayout, GetBackColor(GetDockPanel()));
                activeLayout = splitLayout;
                SetPanelFlag(GetPanelState(), false);
                SetPanelFlag(GetToggleState(), true);
            }
            // Dock style is applied here for both branches, since neither branch sets it.
            SetDock(activeLayout, System.Windows.Forms.DockStyle.Fill);
            SubscribeLayoutChanged(activeLayout, new System.EventHandler(OnLayoutChanged));
            AddControl(GetControls(GetDockPanel()), activeLayout);
            // Here the controlled layout is refreshed before visibility is cleared, the reverse of
            // the order used in ShowSplitLayout and UpdateLayout, and no splitShown event is
            // raised.
            RefreshControlled();
            SetVisibility(false);
            InvalidateControl(activeLayout);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPanelStateAction(global::Controls.Checkable.ICheckable item)
        {
            if (!IsChecked(item))
            {
                return;
            }
            UpdateLayout();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetVisibility(bool visible)
        {
            // Visibility is forwarded to the second control, treated as an AddressRulerControl,
            // through its SetActive method; the step is skipped when no second control was given.
            if (GetSecondControl() != null)
            {
                SetSelected(GetSecondControl() as Charting.AddressRulerControl, visible);
            }
            // Listeners are notified even when no second control exists.
            if (visibilityChanged != null)
            {
                RaiseEvent(visibilityChanged, this, null);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateLayout()
        {
            if (GetDockPanel() == null)
            {
                return;
            }
            if (activeLayout != null)
            {
                UnsubscribeLayoutChanged(activeLayout, new System.EventHandler(OnLayoutChanged));
            }
            ClearControls(GetControls(GetDockPanel()));
            // The tabbed layout is created once and reused; on reuse its tab content is refreshed,
            // and it is not rebuilt.
            if (tabbedLayout == null)
            {
                tabbedLayout = new TabbedLayouts.TabbedLayout(GetFirstControl(), GetSecondControl(), GetThirdControl());
                SetBackColor(tabbedLayout, GetBackColor(GetDockPanel()));
                SetDock(tabbedLayout, System.Windows.Forms.DockStyle.Fill);
            }
            ResetSurface(tabbedLayout);
            activeLayout = tabbedLayout;
            SubscribeLayoutChanged(activeLayout, new System.EventHandler(OnLayoutChanged));
            AddControl(GetControls(GetDockPanel()), activeLayout);
            SetVisibility(false);
            RefreshControlled();
            InvalidateControl(activeLayout);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnLayoutChanged(object sender, System.EventArgs e)
        {
            // Any change inside the active layout re-reads its CurrentLayout, keeping Controlled
            // in step without a full switch.
            RefreshControlled();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshControlled()
        {
            // Controlled casts this value to SplitLayout on each read, so CurrentLayout must
            // return that type for the getter to succeed.
            controlled = GetCurrentLayout(activeLayout);
            if (controlledChanged != null)
            {
                RaiseEvent(controlledChanged, this, null);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CombineHandlers(object first, object second)
        {
            // Delegate.Combine returns the other operand when one is null, so adding to an empty
            // handler field works.
            return System.Delegate.Combine((System.Delegate)first, (System.Delegate)second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object RemoveHandler(object source, object value)
        {
            // Delegate.Remove returns null once the last handler is removed, which the null checks
            // before RaiseEvent depend on.
            return System.Delegate.Remove((System.Delegate)source, (System.Delegate)value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetParent(object control)
        {
            return ((System.Windows.Forms.Control)control).Parent;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsSurfaceReady(object layout)
        {
            // Ready here means that the tabbed layout's third tab is the active one.
            return ((TabbedLayouts.TabbedLayout)layout).IsThirdTabActive();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeHost()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsChecked(object item)
        {
            return ((global::Controls.Checkable.ICheckable)item).Checked;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ReleaseSurface(object layout)
        {
            ((TabbedLayouts.TabbedLayout)layout).Release();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void UnsubscribeLayoutChanged(object layout, object handler)
        {
            ((LayoutControls.LayoutPanelBase)layout).LayoutChanged -= (System.EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetControls(object control)
        {
            return ((System.Windows.Forms.Control)control).Controls;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearControls(object controls)
        {
            ((System.Windows.Forms.Control.ControlCollection)controls).Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetBackColor(object control)
        {
            return ((System.Windows.Forms.Control)control).BackColor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetBackColor(object control, System.Drawing.Color color)
        {
            ((System.Windows.Forms.Control)control).BackColor = color;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDock(object control, System.Windows.Forms.DockStyle style)
        {
            ((System.Windows.Forms.Control)control).Dock = style;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeLayout(object builder)
        {
            ((LayoutBuilders.SplitLayoutBuilder)builder).BuildLayout();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SubscribeLayoutChanged(object layout, object handler)
        {
            ((LayoutControls.LayoutPanelBase)layout).LayoutChanged += (System.EventHandler)handler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddControl(object controls, object control)
        {
            ((System.Windows.Forms.Control.ControlCollection)controls).Add((System.Windows.Forms.Control)control);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvalidateControl(object control)
        {
            ((System.Windows.Forms.Control)control).Invalidate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RaiseEvent(object handler, object sender, object args)
        {
            ((System.EventHandler)handler).Invoke(sender, (System.EventArgs)args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static global::Ui.Layouts.ILayoutKind GetDefaultLayout(object settings)
        {
            // Returns the layout kind that Synchronize compares against TabbedOne.
            return ((Localization2.ViewerSettings)settings).DefaultLayout;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPanelFlag(object group, bool value)
        {
            ((ControlGroups.CheckGroup)group).SetChecked(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSelected(object ruler, bool value)
        {
            ((Charting.AddressRulerControl)ruler).SetActive(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetSurface(object layout)
        {
            ((TabbedLayouts.TabbedLayout)layout).RefreshTabContent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentLayout(object layout)
        {
            // Reads CurrentLayout from the layout panel base; both layout kinds go through this
            // cast.
            return ((LayoutControls.LayoutPanelBase)layout).CurrentLayout;
        }
        internal static void InitializeBase(object a) { }
    }
}

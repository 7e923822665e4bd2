/*
 * Hosts three caller-supplied controls as pages of one TabControl that fills the panel, and
 * reports which page is showing as a SplitLayout. The constructor stores the header, body and
 * footer controls in the base panel. InitializeComponent then builds the tab control, puts each
 * non-null control on its own page and hooks the selection change. Each selection change is
 * forwarded to handlers registered through LayoutChanged, whose combined delegate is kept in the
 * selectedIndexChanged field.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;

namespace TabbedLayouts
{
	public class TabbedLayout : LayoutControls.LayoutPanelBase
	{
		/// <summary>
		/// One tab per view: the header control first, the body control (the 2D view) second,
		/// the footer control third.
		/// </summary>
		public TabbedLayout(Control header, Control body, Control footer)
		{
			// The controls must be stored before InitializeComponent runs, because it reads them
			// back through the base getters to place them on the pages; stored later, the pages
			// stay empty until RefreshTabContent.
			SetHeaderControl(header);
			SetBodyControl(body);
			SetFooterControl(footer);
			InitializeComponent();
		}

		/// <summary>
		/// Raised when another tab is selected, so CurrentLayout reports another visible panel.
		/// </summary>
		public override event EventHandler LayoutChanged
		{
			// Handlers are chained with Delegate.Combine into an untyped field; removing the last
			// one sets it back to null, which OnSelectedIndexChanged checks before invoking.
			add { selectedIndexChanged = CombineHandlers(selectedIndexChanged, value); }
			remove { selectedIndexChanged = RemoveHandler(selectedIndexChanged, value); }
		}

		/// <summary>
		/// Brings the 2D view's tab to the front (DockPanelHost.SetActive).
		/// </summary>
		public void Release() => ShowBodyPage();

        /// <summary>
        /// True only when the body page, the second tab, is selected and the body control reports
        /// itself inactive. IsPageEnabled casts the body control to Charting.AddressRulerControl,
        /// so any other body type throws InvalidCastException here.
        /// </summary>
        public bool IsThirdTabActive()
        {
            return GetSelectedTab(tabControl) == bodyPage && !IsPageEnabled(GetBodyControl());
        }

		/// <summary>
		/// Created once in InitializeComponent and null until then; every other member expects them
		/// to exist.
		/// </summary>
		TabControl tabControl; //the main tab control
		TabPage headerPage; //the main tab.
		TabPage footerPage;
        TabPage bodyPage;

        private readonly object reserved = null;

		public void RefreshTabContent()
		{
            // Each page is emptied and refilled from the base's current controls, so controls
            // replaced through the base setters after construction show up here. SetDock is called
            // on each control, so all three must be non-null. Every page is also painted dark gray
            // (RGB 64, 64, 64).
            ClearControls(GetControls(headerPage));
            SetDock(GetHeaderControl(), DockStyle.Fill);
			SetBackColor(headerPage, MakeColor(64, 64, 64));
			AddControl(GetControls(headerPage), GetHeaderControl());
            ClearControls(GetControls(bodyPage));
			SetBackColor(bodyPage, MakeColor(64, 64, 64));
            SetDock(GetBodyControl(), DockStyle.Fill);
			AddControl(GetControls(bodyPage), GetBodyControl());
			ClearControls(GetControls(footerPage));
            SetDock(GetFooterControl(), DockStyle.Fill);
			SetBackColor(footerPage, MakeColor(64, 64, 64));
			AddControl(GetControls(footerPage), GetFooterControl());
		}

        public override SplitLayouts.SplitLayout CurrentLayout 
		{
        	get
        	{
            	SplitLayouts.SplitLayout layout = 
                    new SplitLayouts.SplitLayout(true, false, false);
	            // Header selected gives (true, false, false) and body gives (false, true, false).
	            // Anything else, including the footer or no selection (SelectedTab null), gives
	            // (false, false, true).
	            if (GetSelectedTab(tabControl) != headerPage)
	            {
	                if (GetSelectedTab(tabControl) != bodyPage)
	                    layout = new SplitLayouts.SplitLayout(false, false, true);
	                else 
	                    layout = new SplitLayouts.SplitLayout(false, true, false);
	            }
	            return layout;
        	}
		}

		public override global::Ui.Layouts.ILayoutKind Type { get { return global::Ui.Layouts.ILayoutKind.TabbedOne; } }

		/// <summary>
		/// Layout stays suspended on the tab control and this panel until all three pages are
		/// filled, then resumes without an immediate pass, and the tab control joins this panel
		/// last. Pages are added header, body, footer, matching tab indexes 0, 1, 2. SelectedIndex
		/// is set before the handler is attached, so the initial selection raises no LayoutChanged.
		/// </summary>
		void InitializeComponent()
		{
			tabControl = new TabControl(); headerPage = new TabPage();
			bodyPage = new TabPage(); footerPage = new TabPage(); 
			SuspendControlLayout(tabControl); SuspendTabControlLayout(this);
			AddControl(GetControls(tabControl), headerPage);
			AddControl(GetControls(tabControl), bodyPage);
			AddControl(GetControls(tabControl), footerPage);
			SetDock(tabControl, DockStyle.Fill);
			SetControlLocation(tabControl, new System.Drawing.Point(0, 0)); 
			SetControlName(tabControl, Localization3.StringTable.GetFormatName(2088)); 
			SetSelectedIndex(tabControl, 0);
			SetControlSize(tabControl, new System.Drawing.Size(200, 100)); 
			SetTabIndex(tabControl, 0);
			AddSelectedIndexChanged(tabControl, new EventHandler(OnSelectedIndexChanged));
			SetTabPageLocation(headerPage, new System.Drawing.Point(4, 22)); SetControlName(headerPage, Localization3.StringTable.GetFormatName(2102));
			SetPadding(headerPage, new System.Windows.Forms.Padding(3)); SetControlSize(headerPage, new System.Drawing.Size(192, 74));
			SetPageTabIndex(headerPage, 0); SetText(headerPage, Localization3.StringTable.GetFormatName(2124));
			SetUseVisualStyleBackColor(headerPage, true);
			if (GetHeaderControl() != null) { SetDock(GetHeaderControl(), DockStyle.Fill); AddControl(GetControls(headerPage), GetHeaderControl()); }
			SetTabPageLocation(bodyPage, new System.Drawing.Point(4, 22)); SetControlName(bodyPage, Localization3.StringTable.GetFormatName(2136));
			SetPadding(bodyPage, new System.Windows.Forms.Padding(3)); SetControlSize(bodyPage, new System.Drawing.Size(192, 74));
			SetPageTabIndex(bodyPage, 1); SetText(bodyPage, Localization3.StringTable.GetFormatName(2154));
			SetUseVisualStyleBackColor(bodyPage, true);
			if (GetBodyControl() != null) { SetDock(GetBodyControl(), DockStyle.Fill); AddControl(GetControls(bodyPage), GetBodyControl()); }
			SetTabPageLocation(footerPage, new System.Drawing.Point(4, 22)); SetControlName(footerPage, Localization3.StringTable.GetFormatName(2162));
			SetPadding(footerPage, new System.Windows.Forms.Padding(3)); SetControlSize(footerPage, new System.Drawing.Size(192, 74));
			SetPageTabIndex(footerPage, 2); SetText(footerPage, Localization3.StringTable.GetFormatName(2180));
			SetUseVisualStyleBackColor(footerPage, true);
			if (GetFooterControl() != null) { SetDock(GetFooterControl(), DockStyle.Fill); AddControl(GetControls(footerPage), GetFooterControl()); }
			ResumeControlLayout(tabControl, false); 
			ResumeTabLayout(this, false); 
			AddControl(GetChildControls(this), tabControl);
		}

		/// <summary>
		/// Handlers receive this panel as sender and null event args.
		/// </summary>
		void OnSelectedIndexChanged(object sender, EventArgs e) { if (selectedIndexChanged != null) InvokeHandler(selectedIndexChanged, this, null); }

		/// <summary>
		/// Setting SelectedTab raises LayoutChanged only if the body page was not already selected;
		/// Invalidate repaints either way.
		/// </summary>
		internal void ShowBodyPage()
		{
            SetSelectedTab(tabControl, bodyPage);
            InvalidateControl(tabControl);
        }
		private object selectedIndexChanged;

        /// <summary>
        /// Each wrapper casts its object arguments to the type it acts on, so a wrong type throws
        /// InvalidCastException.
        /// </summary>
        internal static object CombineHandlers(object a, object b) { return Delegate.Combine((Delegate)a, (Delegate)b); }
        internal static bool AlwaysTrue() { return true; } 
        internal static bool AlwaysFalse() { return false; } 
        internal static object RemoveHandler(object a, object b) { return Delegate.Remove((Delegate)a, (Delegate)b); }
        internal static object GetSelectedTab(object a) { return ((TabControl)a).SelectedTab; }
        internal static bool IsPageEnabled(object a) { return ((Charting.AddressRulerControl)a).GetActive(); }
        internal static void ResetSharedResources() { Diagnostics2.Bootstrapper.Initialize(); }
        internal static void SetControlFont(object a, object b) { ((Control)a).Font = (Font)b; }
        internal static void SetItemSize(object a, System.Drawing.Size b) { ((TabControl)a).ItemSize = b; }
        internal static IntPtr GetHandle(object a) { return ((Control)a).Handle; }
        internal static Color MakeColor(int a, int b, int c) { return Color.FromArgb(a,b,c); }
        internal static Color GetDimGrayColor() { return Color.DimGray; }
        internal static Color GetGrayColor() { return Color.Gray; }
        internal static void SetBackColor(object a, Color b) { ((Control)a).BackColor = b; }
        internal static object GetControls(object a) { return ((Control)a).Controls; }
        internal static void ClearControls(object a) { ((System.Windows.Forms.Control.ControlCollection)a).Clear(); }
        internal static void SetDock(object a, DockStyle b) { ((Control)a).Dock = b; }
        internal static void AddControl(object a, object b) { ((System.Windows.Forms.Control.ControlCollection)a).Add((Control)b); }
        internal static void SuspendControlLayout(object a) { ((Control)a).SuspendLayout(); }
        internal static void SuspendTabControlLayout(object a) { ((Control)a).SuspendLayout(); }
        internal static void SetControlLocation(object a, System.Drawing.Point b) { ((Control)a).Location = b; }
        internal static void SetControlName(object a, object b) { ((Control)a).Name = (string)b; }
        internal static void SetSelectedIndex(object a, int b) { ((TabControl)a).SelectedIndex = b; }
        internal static void SetControlSize(object a, System.Drawing.Size b) { ((Control)a).Size = b; }
        internal static void SetTabIndex(object a, int b) { ((Control)a).TabIndex = b; }
        internal static void AddSelectedIndexChanged(object a, object b) { ((TabControl)a).SelectedIndexChanged += (EventHandler)b; }
        internal static void SetTabPageLocation(object a, System.Drawing.Point b) { ((TabPage)a).Location = b; }
        internal static void SetPadding(object a, System.Windows.Forms.Padding b) { ((Control)a).Padding = b; }
        internal static void SetPageTabIndex(object a, int b) { ((TabPage)a).TabIndex = b; }
        internal static void SetText(object a, object b) { ((Control)a).Text = (string)b; }
        internal static void SetUseVisualStyleBackColor(object a, bool b) { ((TabPage)a).UseVisualStyleBackColor = b; }
        internal static void ResumeControlLayout(object a, bool b) { ((Control)a).ResumeLayout(b); }
        internal static void ResumeTabLayout(object a, bool b) { ((Control)a).ResumeLayout(b); }
        internal static object GetChildControls(object a) { return ((Control)a).Controls; }
        internal static void InvokeHandler(object a, object b, object c) { ((EventHandler)a).Invoke(b, (EventArgs)c); }
        internal static void SetSelectedTab(object a, object b) { ((TabControl)a).SelectedTab = (TabPage)b; }
        internal static void InvalidateControl(object a) { ((Control)a).Invalidate(); }
	}
}

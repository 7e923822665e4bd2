namespace App.DynamicBinding
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using FentaNia;
    using Selralin;
    using App.Delegates;
    using Automation.Switching;
    using global::Controls2;
    using global::Docking.Contracts;
    using global::Docking.Handles;
    using global::Docking.Hotkeys;
    using global::Docking.Items;
    using global::Docking.Native;
    using global::Docking.Panels;

    public partial class AsyncSnapshotHost : HotkeyForm
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RunLayoutSteps()
        {
            AddTextControl(GetAmountLabel(GetFormatBinding(GetCanvas(this.dockPanel))), this.sideBar);
            AddTextControl(GetTotalLabel(GetFormatBinding(GetCanvas(this.dockPanel))), this.captionState);
            AddTextControl(GetCodeLabel(GetFormatBinding(GetCanvas(this.dockPanel))), this.resizeState);
            AddCheckable(GetSigned(GetFormatBinding(GetCanvas(this.dockPanel))), this.bottomSplitter);
            AddCheckable(GetSigned(GetFormatBinding(GetCanvas(this.dockPanel))), this.linkState);
            AddCheckable(GetReciprocal(GetFormatBinding(GetCanvas(this.dockPanel))), this.dropState);
            AddCheckable(GetReciprocal(GetFormatBinding(GetCanvas(this.dockPanel))), this.reciprocalItem);

            // This switch is built and attached to the dock panel before its own collections are
            // filled, so the five pairs below go onto an object the panel already holds.
            RelaySwitch relaySwitch = new RelaySwitch();
            SetController(GetFormatBinding(GetCanvas(this.dockPanel)), relaySwitch);
            AddCheckable(ReadOpened(relaySwitch), this.anchorState);
            AddCheckable(ReadOpened(relaySwitch), this.hostState);
            AddCheckable(ReadClosed(relaySwitch), this.autoHideState);
            AddCheckable(ReadClosed(relaySwitch), this.adapterState);
            AddCheckable(ReadAutomatic(relaySwitch), this.contextState);
            AddCheckable(ReadAutomatic(relaySwitch), this.proxyState);
            AddCheckable(ReadEnergized(relaySwitch), this.focusState);
            AddCheckable(ReadEnergized(relaySwitch), this.bridgeState);
            AddCheckable(ReadReleased(relaySwitch), this.rightSplitter);
            AddCheckable(ReadReleased(relaySwitch), this.closeButton);

            // The adapter is configured first and attached to the dock panel last, so every
            // setting below is in place before the panel holds it.
            ScrollBarAdapter scrollAdapter = new ScrollBarAdapter();
            SetRange(scrollAdapter, this.clipboardState);
            AddClickableToGroup(GetDecrementButton(scrollAdapter), this.gridState);
            AddClickableToGroup(GetDecrementButton(scrollAdapter), this.contentPane);
            AddClickableToGroup(GetIncrementButton(scrollAdapter), this.footerHost);
            AddClickableToGroup(GetIncrementButton(scrollAdapter), this.nodeState);
            SetValue(scrollAdapter, this.docRegion);
            SetThumb(scrollAdapter, this.dragOverlay);
            SetScrollStep(scrollAdapter, GetToggleControlled(GetFormatBinding(GetCanvas(this.dockPanel))));
            AddCheckable(GetScrollCheckGroup(scrollAdapter), this.dockAnchor);
            AddScrollBar(GetAddress(GetCanvas(this.dockPanel)), scrollAdapter);

            // These steps come after the adapter is added to the same collection, so the right
            // dock follows the adapter there.
            AddScrollBar(GetAddress(GetCanvas(this.dockPanel)), this.rightDock);
            AddScrollBar(GetScaleScroll(GetCanvas(this.dockPanel)), this.redoState);
            AddScrollBar(GetOffsetScroll(GetCanvas(this.dockPanel)), this.autoHideStrip);
            // The drag overlay and the content host are each set on a different sub-object of the
            // dock panel. Both values take the same call, so swapping the two lines swaps their
            // targets.
            AddRangeValue(GetCounter(GetPageControl(GetCanvas(this.dockPanel))), this.dragOverlay);
            AddRangeValue(GetCounter(GetPendingPageControl(GetCanvas(this.dockPanel))), this.contentHost);
            AddCheckable(GetPrimarySwitch(GetPageControl(GetCanvas(this.dockPanel))), this.activeTab);
            AddCheckable(GetPrimarySwitch(GetPendingPageControl(GetCanvas(this.dockPanel))), this.poolState);
            AddClickableToGroup(GetAutoScaleButton(GetCanvas(this.dockPanel)), this.indexState);
            AddCheckable(GetChecks(GetCanvas(this.dockPanel)), this.iconPath);
            AddClickableToGroup(GetSettingsButton(GetCanvas(this.dockPanel)), this.cacheState);
            AddClickableToGroup(GetFirstDiffButton(GetCanvas(this.dockPanel)), this.previewPane);
            AddClickableToGroup(GetLastDiffButton(GetCanvas(this.dockPanel)), this.frameState);
            AddClickableToGroup(GetNextDiffButton(GetCanvas(this.dockPanel)), this.cellState);
            AddClickableToGroup(GetPreviousDiffButton(GetCanvas(this.dockPanel)), this.columnState);
            AddClickableToGroup(GetFindButton(GetCanvas(this.dockPanel)), this.leftDock);
            AddClickableToGroup(GetSaveButton(GetCanvas(this.dockPanel)), this.floatingPane);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RegisterHotkeys(global::Collections.Ranges.IHotkeyTarget mainForm)
        {
            AddClickableToGroup(GetFirstItem(mainForm), this.firstTarget);
            AddClickableToGroup(InvokeAdvance(mainForm), this.easingState);
            AddClickableToGroup(InvokeReset(mainForm), this.durationState);
            AddClickableToGroup(GetLastItem(mainForm), this.delayState);
            AddClickableToGroup(InvokeFinish(mainForm), this.loopState);
            // Home, End, Next and Prior use Keys.None as the modifier, so they fire only with no
            // modifier held. Finishing needs Alt+Enter, so a plain Enter is left free for the
            // focused control.
            RegisterHotkey(new KeyCombination(Keys.None, Keys.Home), new Action(GetFirstItem(mainForm).RaiseAction));
            RegisterHotkey(new KeyCombination(Keys.None, Keys.End), new Action(GetLastItem(mainForm).RaiseAction));
            // In Windows Forms, Keys.Next is Page Down and Keys.Prior is Page Up.
            RegisterHotkey(new KeyCombination(Keys.None, Keys.Next), new Action(InvokeAdvance(mainForm).RaiseAction));
            RegisterHotkey(new KeyCombination(Keys.None, Keys.Prior), new Action(InvokeReset(mainForm).RaiseAction));
            RegisterHotkey(new KeyCombination(Keys.Alt, Keys.Return), new Action(InvokeFinish(mainForm).RaiseAction));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildDockMenu(IEnumerable<DockableForm> forms)
        {
            foreach (DockableForm form in forms)
            {
                FormActivatorClosure closure = new FormActivatorClosure();
                closure.form = form;
                ControlGroup CheckboxPanel = new ControlGroup();
                CheckboxPanel.Action += new SenderEventHandler<ClickableControls.IClickable>(closure.ActivateForm);
                CheckableMenuItem item = new CheckableMenuItem();
                item.Text = closure.form.Text;
                // The item text is drawn light grey, (224, 224, 224), the same shade as the tab
                // fore colour.
                item.ForeColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
                CheckableMenuItem CheckboxLabel = item;
                CheckboxPanel.AddControl(CheckboxLabel);
                // This cast throws InvalidCastException if automationState is not a
                // ToolStripDropDownItem.
                ToolStripDropDownItem dropDownItem = (ToolStripDropDownItem) this.automationState;
                dropDownItem.DropDownItems.Add((ToolStripItem) CheckboxLabel);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TabPage GetTabPage()
        {
            // This cast throws InvalidCastException if the selected tab is not a TabPage.
            return (TabPage) GetSelectedTab(this.layoutTabs);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowMessage(int time, string title, string message)
        {
            SetToolTipTitle(this.balloonToolTip, title);
            // For example, if the two heights are 24 and 25, the tip is drawn at (10, 49) relative
            // to this form.
            ShowToolTip(this.balloonToolTip, message, this, 10, (GetControlHeight(this.titlePrefix) + GetControlHeight(this.layerState)), time);
        }

        [DebuggerStepThrough, MethodImpl(MethodImplOptions.NoInlining)]
        [StateMachineAttributes.AsyncStateMachine(typeof(AsyncWorkState))]
        private Task RunWorkflowAsync()
        {
            // The state starts at -1, meaning the method has not started. Start runs the body at
            // once, up to its first await, and the returned Task completes when the body does.
            AsyncWorkState stateMachine = default(AsyncWorkState);
            stateMachine.owner = this;
            stateMachine.builder = CreateStartupTaskBuilder();
            stateMachine.state = -1;
            AsyncTaskBuilders.AsyncTaskBuilder builder = stateMachine.builder;
            builder.yE0Udyk21js<AsyncWorkState>(ref stateMachine);
            return stateMachine.builder.iuKUd23xTf5();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConfigureTabControl(object sender, EventArgs e)
        {
            Selralin.cTabControl cTabControl = new Selralin.cTabControl(GetControlHandle(this.layoutTabs));
            cTabControl.TabBorderColor = MakeColorFromRgb(0x5c, 0x5c, 0x5c);
            cTabControl.TabDrawingStyle = TabRenderStyle.Custom;
            // The focused tab is orange (255, 125, 50). The selected tab is a lighter orange (255,
            // 165, 80) with black text, so the two states can be told apart.
            cTabControl.TabFocusedColor = MakeColorFromRgb(0xff, 0x7d, 50);
            cTabControl.TabFocusedForeColor = MakeColorFromRgb(0xe0, 0xe0, 0xe0);
            cTabControl.TabSelectedColor = MakeColorFromRgb(0xff, 0xa5, 80);
            cTabControl.TabGradientBegin = GetDimGrayColor();
            cTabControl.TabGradientEnd = GetGrayColor();
            cTabControl.TabSelectedForeColor = MakeColorFromRgb(0, 0, 0);
            cTabControl.TabForeColor = MakeColorFromRgb(0xe0, 0xe0, 0xe0);
            this.tabControl = cTabControl;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private SolutionCatalog CreateHandleWrapper()
        {
            return new SolutionCatalog((ProjectService) this.hostContext);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnHostLoad(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTabPaint(object sender, PaintEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            bool flag = this.dockPanel != null;
            if (!flag)
            {
                InvokeStartup();
            }
            InvokeRefresh(this.dockPanel);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnHostShown(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMenuItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMenuPaint(object sender, PaintEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnHostActivated(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDockLayout(object sender, EventArgs e)
        {
            if (this.dockPanel == null)
            {
                return;
            }
            InvokeFlush(GetModel(this.dockPanel));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnHostEnter(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnHeaderPaint(object sender, PaintEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnHostLeave(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnHostResize(object sender, EventArgs e)
        {
            if (!GetChecked(this.hiddenTarget))
            {
                return;
            }
            SetChecked(this.valueState, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnHostMove(object sender, EventArgs e)
        {
            if (!GetChecked(this.valueState))
            {
                return;
            }
            SetChecked(this.hiddenTarget, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnHostValidated(object sender, EventArgs e)
        {
            // This has the same null guard and flush as OnDockLayout.
            bool flag = this.dockPanel == null;
            if (flag)
            {
                return;
            }
            InvokeFlush(GetModel(this.dockPanel));
        }

        [DebuggerStepThrough, MethodImpl(MethodImplOptions.NoInlining)]
        [StateMachineAttributes.AsyncStateMachine(typeof(FormEventStateMachine))]
        private void OnHostCommandAsync(object sender, EventArgs e)
        {
            // The sender and args are copied into the state machine so the body can use them after
            // an await. The method returns void, so its caller cannot await it.
            FormEventStateMachine stateMachine = default(FormEventStateMachine);
            stateMachine.owner = this;
            stateMachine.sender = sender;
            stateMachine.args = e;
            stateMachine.builder = CreateDefaultState();
            stateMachine.state = -1;
            AsyncVoidBuilders.AsyncVoidBuilder builder = stateMachine.builder;
            builder.HfMUxKLqeFG<FormEventStateMachine>(ref stateMachine);
        }
    }
}

/*
 * Event handlers for the host form's menus, tabs, tree and dock panel. Some act directly on the
 * slot panel, dock panel and dock state. The rest build a state-machine object, copy the host and
 * their arguments into its fields, set its state to -1 and start it through a builder. The
 * Task-returning ones give back that builder's task so callers can await the work, while the void
 * handlers return nothing to the event source. Dispose releases the held disposable before the
 * base form is disposed.
 */
using App.Graphing.Data;
using Docking.Native;
using ProjectApi;
using PasswordChange;
using Payloads;
using SollaBex.HttpApi.Projects;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using AsyncTaskBuilders;
using AsyncVoidBuilders;

namespace App.DynamicBinding
{
    public partial class AsyncSnapshotHost : global::Docking.Contracts.HotkeyForm
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenSession(object a, System.EventArgs b)
        {
            // The gateway passed to the dialog comes from InvokeGetNext on hostContext. The cast
            // throws InvalidCastException if that value is not a ProjectGateway, and the form is
            // then never shown.
            using (PasswordChangeForm form = new PasswordChangeForm((ProjectGateway)InvokeGetNext(hostContext)))
            {
                // The using block disposes the form as soon as ShowDialogResult returns.
                ShowDialogResult(form);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPanelDisposed(object a, System.EventArgs b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPanelEnter(object a, System.EventArgs b)
        {
        }

        /// <summary>
        /// Has the same body as OnTabSelected, so a change to how the tree node is rebuilt must be
        /// made in both.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshTreeNode(object sender, EventArgs e)
        {
            // A hidden slot panel leaves the tree untouched.
            if (!GetVisible(slotPanel))
            {
                return;
            }

            // The insert step runs only when the panel has a parent. The add under a node for the
            // current tab page runs in either case.
            if (GetParent(slotPanel) != null)
            {
                InvokeInsert(CreateNode(GetParent(slotPanel)), slotPanel);
            }

            InvokeAdd(CreateNode(GetTabPage()), slotPanel);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTabSelected(object a, System.Windows.Forms.TabControlEventArgs b)
        {
            if (!GetVisible(slotPanel))
            {
                return;
            }

            if (GetParent(slotPanel) != null)
            {
                InvokeInsert(CreateNode(GetParent(slotPanel)), slotPanel);
            }

            InvokeAdd(CreateNode(GetTabPage()), slotPanel);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPanelResize(object a, System.EventArgs b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPanelLoad(object a, System.EventArgs b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPanelShown(object a, System.EventArgs b)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ActivateDockableForm(object a, System.EventArgs b)
        {
            // Returns when dockPanel is null or its value is null, so GetHistory is never handed a
            // null value.
            bool flag = dockPanel == null || InvokeGetValue(dockPanel) == null;
            if (flag)
            {
                return;
            }

            // dockState must be a FentaNia.DockableForm, or the cast throws after the subscription
            // has already been made.
            InvokeSubscribe(dockState, GetHistory(InvokeGetValue(dockPanel)));
            ((FentaNia.DockableForm)dockState).Activate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnToolbarClicked(object a, System.EventArgs b)
        {
            ClickStateMachine stateMachine = new ClickStateMachine();
            stateMachine.Owner = this;
            stateMachine.sender = a;
            stateMachine.e = b;
            // A void builder gives the click event no task to await, so the handler returns as
            // soon as Start hands back control.
            stateMachine.Builder = CreateDefaultState();
            // -1 is the not-yet-started state that the machine's first step expects.
            stateMachine.State = -1;
            AsyncVoidBuilder builder = stateMachine.Builder;
            // Start takes the local machine by reference, so fields set above are the ones the
            // machine sees when it runs.
            builder.Start(ref stateMachine);
        }

        /// <summary>
        /// Same start sequence as OnToolbarClicked, but through NodeExpandState, whose fields use
        /// lower-case names.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnNodeExpanded(object a, System.EventArgs b)
        {
            NodeExpandState stateMachine = new NodeExpandState();
            stateMachine.host = this;
            stateMachine.sender = a;
            stateMachine.eventArgs = b;
            stateMachine.builder = CreateDefaultState();
            stateMachine.state = -1;
            AsyncVoidBuilder builder = stateMachine.builder;
            builder.Start(ref stateMachine);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnValueChanged(object a, System.EventArgs b)
        {
            ProjectEventStep stateMachine = new ProjectEventStep();
            stateMachine.Owner = this;
            stateMachine.sender = a;
            stateMachine.e = b;
            stateMachine.Builder = CreateDefaultState();
            stateMachine.State = -1;
            AsyncVoidBuilder builder = stateMachine.Builder;
            builder.Start(ref stateMachine);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSelectionChanged(object a, System.EventArgs b)
        {
            ProjectChangedStep stateMachine = new ProjectChangedStep();
            stateMachine.Owner = this;
            stateMachine.sender = a;
            stateMachine.e = b;
            stateMachine.Builder = CreateDefaultState();
            stateMachine.State = -1;
            AsyncVoidBuilder builder = stateMachine.Builder;
            builder.Start(ref stateMachine);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        // Its state machine loads the solutions catalog, as LoadCatalogAsync (.AsyncHandlers)
        // does, which callers use.
        public Task LoadCatalogStateAsync()
        {
            // Follows the same pattern with a task builder and no sender, so the machine only has
            // the host to work with.
            DelegateCache stateMachine = new DelegateCache();
            stateMachine.Owner = this;
            stateMachine.Builder = CreateTaskBuilder();
            stateMachine.State = -1;
            AsyncTaskBuilder builder = stateMachine.Builder;
            builder.Start(ref stateMachine);
            // The task is read from the machine's builder after Start, so it tracks the work the
            // machine began.
            return stateMachine.Builder.GetTask();
        }

        /// <summary>
        /// Used internally with the sender forwarded, and returns its task rather than running
        /// fire-and-forget like the event handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Task SaveAsync(object sender)
        {
            AsyncInitStateMachine stateMachine = new AsyncInitStateMachine();
            stateMachine.owner = this;
            stateMachine.sender = sender;
            stateMachine.Builder = CreateTaskBuilder();
            stateMachine.state = -1;
            AsyncTaskBuilder builder = stateMachine.Builder;
            builder.Start(ref stateMachine);
            return stateMachine.Builder.GetTask();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Task LoadAsync()
        {
            LoadAsyncState stateMachine = new LoadAsyncState();
            stateMachine.owner = this;
            stateMachine.builder = CreateTaskBuilder();
            stateMachine.state = -1;
            AsyncTaskBuilder builder = stateMachine.builder;
            builder.Start(ref stateMachine);
            return stateMachine.builder.GetTask();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RebindItem(object sender, ValueEventArgs e)
        {
            // The active dock content's controlled object must be a PageNavigator, or the cast
            // throws before any rebinding happens.
            PageNavigator navigator = (PageNavigator)GetControlled(GetActiveContent(dockPanel));
            // The item is accepted by the navigator first, then attached to the dock panel, and
            // dockState is detached only after both steps.
            InvokeAccept(InvokeGetItem(e), navigator);
            AttachToParent(dockPanel, InvokeGetItem(e));
            InvokeDetach(dockState);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Task ReloadAsync()
        {
            ImportStateMachine stateMachine = new ImportStateMachine();
            stateMachine.Owner = this;
            stateMachine.Builder = CreateTaskBuilder();
            stateMachine.State = -1;
            AsyncTaskBuilder builder = stateMachine.Builder;
            builder.Start(ref stateMachine);
            return stateMachine.Builder.GetTask();
        }

        /// <summary>
        /// Differs from SaveAsync only in the machine type it starts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Task ExportAsync(object sender)
        {
            AsyncEventStateMachine stateMachine = new AsyncEventStateMachine();
            stateMachine.owner = this;
            stateMachine.sender = sender;
            stateMachine.builder = CreateTaskBuilder();
            stateMachine.state = -1;
            AsyncTaskBuilder builder = stateMachine.builder;
            builder.Start(ref stateMachine);
            return stateMachine.builder.GetTask();
        }

        /// <summary>
        /// Passes the service and project in the machine's fields instead of a sender and event
        /// args. As a void method, callers cannot await the project action.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnProjectConfirmed(ProjectService env, ProjectDto project)
        {
            ProjectActionStateMachine stateMachine = new ProjectActionStateMachine();
            stateMachine.Owner = this;
            stateMachine.env = env;
            stateMachine.Project = project;
            stateMachine.Builder = CreateDefaultState();
            stateMachine.State = -1;
            AsyncVoidBuilder builder = stateMachine.Builder;
            builder.Start(ref stateMachine);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // The disposable is released only on an explicit dispose, when disposing is true, and
            // only when it is set. base.Dispose runs in every case.
            if (disposing && disposable != null)
            {
                DisposeTarget(disposable);
            }
            base.Dispose(disposing);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using App.Graphing.Projects;
using Docking.Handles;
using Docking.Native;
using Highlighting;
using ImageControls;
using ResultAwaiters;
using AwaiterFactories;
using ListBrowser;
using SollaBex.HttpApi.Projects;
using AsyncTaskBuilders;
using ClickableControls;
using AsyncVoidBuilders;

namespace App.DynamicBinding
{
    // The window's closures and the state machines its parts start, with their fields and
    // MoveNext.
    public partial class AsyncSnapshotHost
    {
        /// <summary>
        /// One item of the window menu: a click brings its docked panel forward.
        /// </summary>
        private sealed class FormActivatorClosure
        {
            /// <summary>
            /// This must be set before ActivateForm is bound to an item; left null, a click throws
            /// NullReferenceException.
            /// </summary>
            public FentaNia.DockableForm form;

            /// <summary>
            /// sender is not read, so the closure's form is activated whichever item raised the
            /// click.
            /// </summary>
            public void ActivateForm(IClickable sender)
            {
                form.Activate();
            }
        }

        /// <summary>
        /// The map ranges of the map list, handed to the address scroll bar on the UI thread.
        /// </summary>
        private sealed class BlockLoadContext
        {
            public AsyncSnapshotHost module;
            /// <summary>
            /// The sequence is kept as given; a deferred query runs when SetItems enumerates it,
            /// not here.
            /// </summary>
            public IEnumerable<Highlight> blocks;

            /// <summary>
            /// rightDock must be an ImageProgressBar when this runs, or the cast throws.
            /// </summary>
            public void PublishBlocks()
            {
                ((ImageProgressBar)module.rightDock).SetItems(blocks);
            }
        }

        /// <summary>
        /// The wait of an opened project for the window's start (GetWorkflowTask): the editor,
        /// its services and the layout are made once a project is there to show.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        private struct AsyncWorkState : IAsyncStateMachine
        {
            /// <summary>
            /// 0 means suspended at the await. Any other value starts from the top, so the starter
            /// must not leave it at 0. -2 marks the end.
            /// </summary>
            public int state;
            public AsyncTaskBuilder builder;
            public AsyncSnapshotHost owner;
            /// <summary>
            /// This holds the awaiter only while suspended. It is cleared on resume so the finished
            /// task is not kept alive.
            /// </summary>
            private TaskAwaiter awaiter;

            void IAsyncStateMachine.MoveNext()
            {
                int num = state;
                try
                {
                    TaskAwaiter taskAwaiter;
                    if (num != 0)
                    {
                        // InitializeAsync is called once per run; on resume only its awaiter is
                        // read back.
                        taskAwaiter = AwaiterFactory.ToTaskAwaiter(owner.InitializeAsync());
                        if (!taskAwaiter.IsCompleted)
                        {
                            // state and awaiter are stored before AwaitUnsafeOnCompleted because
                            // the builder may copy this struct, and the continuation can call
                            // MoveNext on that copy at once.
                            state = 0;
                            awaiter = taskAwaiter;
                            builder.AwaitUnsafeOnCompleted(ref taskAwaiter, ref this);
                            return;
                        }
                    }
                    else
                    {
                        taskAwaiter = awaiter;
                        awaiter = default(TaskAwaiter);
                        state = -1;
                    }
                    // GetResult rethrows the awaited task's exception, which the catch hands to
                    // the builder.
                    taskAwaiter.GetResult();
                }
                catch (Exception exception)
                {
                    // Each run calls exactly one of SetException and SetResult, after -2 has
                    // marked the machine finished.
                    state = -2;
                    builder.SetException(exception);
                    return;
                }
                state = -2;
                builder.SetResult();
            }

            /// <summary>
            /// DebuggerHidden keeps the debugger from stepping into this.
            /// </summary>
            [DebuggerHidden]
            void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
            {
                builder.SetStateMachine(stateMachine);
            }
        }

        /// <summary>
        /// The window's Load (OnHostCommandAsync): the docking area with its panels, then the
        /// project picker; a failure shows the error dialog.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        private struct FormEventStateMachine : IAsyncStateMachine
        {
            public int state;
            public AsyncVoidBuilder builder;
            public AsyncSnapshotHost owner;
            public object sender;
            public EventArgs args;
            private ValueAwaiter<bool> awaiter;

            void IAsyncStateMachine.MoveNext()
            {
                int num = state;
                try
                {
                    ValueAwaiter<bool> valueAwaiter;
                    if (num != 0)
                    {
                        // This runs synchronously before LoadAsync starts. If it throws, LoadAsync
                        // is never called and the exception goes to the builder.
                        owner.CreateDockingArea();
                        // The bool this yields is not read; GetResult only surfaces an exception.
                        valueAwaiter = AwaiterFactory.ToValueAwaiter<bool>(TaskExtensions2.TaskExtensions2.HandleErrors(owner.LoadAsync(), owner));
                        if (!valueAwaiter.IsCompleted)
                        {
                            state = 0;
                            awaiter = valueAwaiter;
                            builder.AwaitUnsafeOnCompleted(ref valueAwaiter, ref this);
                            return;
                        }
                    }
                    else
                    {
                        valueAwaiter = awaiter;
                        awaiter = default(ValueAwaiter<bool>);
                        state = -1;
                    }
                    valueAwaiter.GetResult();
                }
                catch (Exception exception)
                {
                    state = -2;
                    builder.SetException(exception);
                    return;
                }
                state = -2;
                builder.SetResult();
            }

            [DebuggerHidden]
            void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
            {
                builder.SetStateMachine(stateMachine);
            }
        }

        /// <summary>The open-project click's fields (its MoveNext is in .StateMachines).</summary>
        private partial struct ClickStateMachine
        {
            public int State;
            public AsyncVoidBuilder Builder;
            public AsyncSnapshotHost Owner;
            public object sender;
            public EventArgs e;
            private ValueAwaiter<bool> savedAwaiter;
        }

        /// <summary>
        /// OnValueChanged: a new project from a dump file (RunReloadAsync, ReloadAsync), with the
        /// clicked item disabled while it runs.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        private struct ProjectEventStep : IAsyncStateMachine
        {
            public int State;
            public AsyncVoidBuilder Builder;
            public AsyncSnapshotHost Owner;
            public object sender;
            public EventArgs e;
            private TaskAwaiter awaiter;

            void IAsyncStateMachine.MoveNext()
            {
                int num = State;
                try
                {
                    TaskAwaiter taskAwaiter;
                    if (num != 0)
                    {
                        taskAwaiter = AwaiterFactory.ToTaskAwaiter(Owner.RunReloadAsync(sender));
                        if (!taskAwaiter.IsCompleted)
                        {
                            State = 0;
                            awaiter = taskAwaiter;
                            Builder.AwaitUnsafeOnCompleted(ref taskAwaiter, ref this);
                            return;
                        }
                    }
                    else
                    {
                        taskAwaiter = awaiter;
                        awaiter = default(TaskAwaiter);
                        State = -1;
                    }
                    taskAwaiter.GetResult();
                }
                catch (Exception exception)
                {
                    State = -2;
                    Builder.SetException(exception);
                    return;
                }
                State = -2;
                Builder.SetResult();
            }

            [DebuggerHidden]
            void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
            {
                Builder.SetStateMachine(stateMachine);
            }
        }

        /// <summary>
        /// OnSelectionChanged: the solutions of the open project (LoadCatalogAsync: load them,
        /// then pick and apply one).
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        private struct ProjectChangedStep : IAsyncStateMachine
        {
            public int State;
            public AsyncVoidBuilder Builder;
            public AsyncSnapshotHost Owner;
            public object sender;
            public EventArgs e;
            private TaskAwaiter awaiter;

            void IAsyncStateMachine.MoveNext()
            {
                int num = State;
                try
                {
                    TaskAwaiter taskAwaiter;
                    if (num != 0)
                    {
                        taskAwaiter = AwaiterFactory.ToTaskAwaiter(Owner.LoadCatalogAsync());
                        if (!taskAwaiter.IsCompleted)
                        {
                            State = 0;
                            awaiter = taskAwaiter;
                            Builder.AwaitUnsafeOnCompleted(ref taskAwaiter, ref this);
                            return;
                        }
                    }
                    else
                    {
                        taskAwaiter = awaiter;
                        awaiter = default(TaskAwaiter);
                        State = -1;
                    }
                    taskAwaiter.GetResult();
                }
                catch (Exception exception)
                {
                    State = -2;
                    Builder.SetException(exception);
                    return;
                }
                State = -2;
                Builder.SetResult();
            }

            [DebuggerHidden]
            void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
            {
                Builder.SetStateMachine(stateMachine);
            }
        }

        /// <summary>
        /// LoadCatalogStateAsync, the twin of LoadCatalogAsync: the catalog is made once, its
        /// solutions loaded, then one picked and applied; each step shows its own error dialog.
        /// </summary>
        private partial struct DelegateCache
        {
            public int State;
            public AsyncTaskBuilder Builder;
            public AsyncSnapshotHost Owner;
            private ValueAwaiter<bool> awaiter;

            /// <summary>
            /// There are three entries. State 0 resumes after the catalog load, State 1 after the
            /// data request, and any other value starts with the catalog.
            /// </summary>
            void IAsyncStateMachine.MoveNext()
            {
                int num = State;
                try
                {
                    ValueAwaiter<bool> valueAwaiter;
                    if (num == 0)
                    {
                        valueAwaiter = awaiter;
                        awaiter = default(ValueAwaiter<bool>);
                        State = -1;
                        // The load's bool is discarded, so the data request runs whatever it
                        // returns, unless the load threw.
                        valueAwaiter.GetResult();
                        // This is the same call as in the start branch below; both paths must
                        // start the second step.
                        valueAwaiter = AwaiterFactory.ToValueAwaiter<bool>(TaskExtensions2.TaskExtensions2.AwaitWithErrorDialog(InvokeRequestData(Owner.pendingLayout), null));
                        if (!valueAwaiter.IsCompleted)
                        {
                            State = 1;
                            awaiter = valueAwaiter;
                            Builder.AwaitUnsafeOnCompleted(ref valueAwaiter, ref this);
                            return;
                        }
                    }
                    else if (num == 1)
                    {
                        valueAwaiter = awaiter;
                        awaiter = default(ValueAwaiter<bool>);
                        State = -1;
                    }
                    else
                    {
                        // The catalog is kept in pendingLayout and reused, so a second run skips
                        // InvokeExecute and loads the same catalog again.
                        if (Owner.pendingLayout == null)
                            Owner.pendingLayout = InvokeExecute(Owner);
                        // InvokeExecute's result is cast here, so anything other than a
                        // SolutionCatalog throws InvalidCastException.
                        valueAwaiter = AwaiterFactory.ToValueAwaiter<bool>(TaskExtensions2.TaskExtensions2.AwaitResultWithErrorDialog<bool>(((SolutionCatalog)Owner.pendingLayout).LoadAsync(), null));
                        if (!valueAwaiter.IsCompleted)
                        {
                            State = 0;
                            awaiter = valueAwaiter;
                            Builder.AwaitUnsafeOnCompleted(ref valueAwaiter, ref this);
                            return;
                        }
                        // When the load completed synchronously, this falls through to the second
                        // step without suspending.
                        valueAwaiter.GetResult();
                        valueAwaiter = AwaiterFactory.ToValueAwaiter<bool>(TaskExtensions2.TaskExtensions2.AwaitWithErrorDialog(InvokeRequestData(Owner.pendingLayout), null));
                        if (!valueAwaiter.IsCompleted)
                        {
                            State = 1;
                            awaiter = valueAwaiter;
                            Builder.AwaitUnsafeOnCompleted(ref valueAwaiter, ref this);
                            return;
                        }
                    }
                    valueAwaiter.GetResult();
                }
                catch (Exception exception)
                {
                    State = -2;
                    Builder.SetException(exception);
                    return;
                }
                State = -2;
                Builder.SetResult();
            }

            [DebuggerHidden]
            void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
            {
                Builder.SetStateMachine(stateMachine);
            }
        }

        /// <summary>
        /// SaveAsync: the project is saved, that is its working copy committed to its local
        /// repository, with the clicked item disabled while it runs.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        private struct AsyncInitStateMachine : IAsyncStateMachine
        {
            public int state;
            public AsyncTaskBuilder Builder;
            public AsyncSnapshotHost owner;
            public object sender;
            private TaskAwaiter awaiter;

            void IAsyncStateMachine.MoveNext()
            {
                int num = state;
                try
                {
                    TaskAwaiter taskAwaiter;
                    if (num != 0)
                    {
                        // A sender that is not an IClickable is passed as null. SaveProjectAsync
                        // is wrapped, not called, so RunActionAsync decides when it runs.
                        taskAwaiter = AwaiterFactory.ToTaskAwaiter(TaskExtensions2.TaskExtensions2.RunActionAsync(sender as IClickable, new Func<Task>(owner.SaveProjectAsync)));
                        if (!taskAwaiter.IsCompleted)
                        {
                            state = 0;
                            awaiter = taskAwaiter;
                            Builder.AwaitUnsafeOnCompleted(ref taskAwaiter, ref this);
                            return;
                        }
                    }
                    else
                    {
                        taskAwaiter = awaiter;
                        awaiter = default(TaskAwaiter);
                        state = -1;
                    }
                    taskAwaiter.GetResult();
                }
                catch (Exception exception)
                {
                    state = -2;
                    Builder.SetException(exception);
                    return;
                }
                state = -2;
                Builder.SetResult();
            }

            [DebuggerHidden]
            void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
            {
                Builder.SetStateMachine(stateMachine);
            }
        }

        /// <summary>
        /// ReloadAsync: a new server project made from a dump file the user picks
        /// (ProjectService.LoadDumpAsync), then shown as an opened project is.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        private struct ImportStateMachine : IAsyncStateMachine
        {
            public int State;
            public AsyncTaskBuilder Builder;
            public AsyncSnapshotHost Owner;
            private ValueAwaiter<ProjectPresenter> loadAwaiter;
            private TaskAwaiter startAwaiter;

            void IAsyncStateMachine.MoveNext()
            {
                int num = State;
                try
                {
                    // hostContext is read and cast on every entry, resumes included, so it must
                    // still be a ProjectService when the load or the start wait finishes.
                    ProjectService env = (ProjectService)Owner.hostContext;
                    if (num == 1)
                    {
                        TaskAwaiter resumed = startAwaiter;
                        startAwaiter = default(TaskAwaiter);
                        State = -1;
                        // After the start wait, only ShowOpenedProject is left.
                        resumed.GetResult();
                    }
                    else
                    {
                        ValueAwaiter<ProjectPresenter> valueAwaiter;
                        if (num == 0)
                        {
                            valueAwaiter = loadAwaiter;
                            loadAwaiter = default(ValueAwaiter<ProjectPresenter>);
                            State = -1;
                        }
                        else
                        {
                            // This shows a modal dialog, so the first entry must run on the UI
                            // thread.
                            string file = PickDumpFile();
                            // No file picked: nothing is made.
                            if (file == null)
                            {
                                // A cancelled pick completes the task normally, with no exception
                                // and nothing changed.
                                State = -2;
                                Builder.SetResult();
                                return;
                            }
                            valueAwaiter = AwaiterFactory.ToValueAwaiter<ProjectPresenter>(env.LoadDumpAsync(file));
                            if (!valueAwaiter.IsCompleted)
                            {
                                State = 0;
                                loadAwaiter = valueAwaiter;
                                Builder.AwaitUnsafeOnCompleted(ref valueAwaiter, ref this);
                                return;
                            }
                        }
                        // pendingTask is set before the start wait so that ShowOpenedProject
                        // attaches this load's presenter. A second open during the wait replaces
                        // it.
                        Owner.pendingTask = valueAwaiter.GetResult();
                        // This subscribes on every successful load, and a handler added twice runs
                        // twice on each change.
                        env.Progress.Changed += Owner.RebindItem;
                        // When isRestoring is set, the project is shown at once without waiting
                        // for the start.
                        if (!Owner.isRestoring)
                        {
                            TaskAwaiter taskAwaiter = AwaiterFactory.ToTaskAwaiter(Owner.GetWorkflowTask());
                            if (!taskAwaiter.IsCompleted)
                            {
                                State = 1;
                                startAwaiter = taskAwaiter;
                                Builder.AwaitUnsafeOnCompleted(ref taskAwaiter, ref this);
                                return;
                            }
                            taskAwaiter.GetResult();
                        }
                    }
                    Owner.ShowOpenedProject(env);
                }
                catch (Exception exception)
                {
                    State = -2;
                    Builder.SetException(exception);
                    return;
                }
                State = -2;
                Builder.SetResult();
            }

            [DebuggerHidden]
            void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
            {
                Builder.SetStateMachine(stateMachine);
            }

            /// <summary>
            /// This returns null unless the dialog closes with OK. FileName is read before the
            /// using disposes the dialog.
            /// </summary>
            private static string PickDumpFile()
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
                }
            }
        }

        /// <summary>
        /// OnProjectConfirmed, the state-machine twin of ShowProject: the project is copied from
        /// the server, the window's start awaited if it has not run, then the project shown.
        /// </summary>
        private partial struct ProjectActionStateMachine
        {
            void IAsyncStateMachine.MoveNext()
            {
                int num = State;
                try
                {
                    TaskAwaiter taskAwaiter;
                    if (num == 0)
                    {
                        taskAwaiter = cachedAwaiter;
                        cachedAwaiter = default(TaskAwaiter);
                        State = -1;
                        taskAwaiter.GetResult();
                    }
                    else
                    {
                        // CopyProject's result is stored as is, with no await, unlike the dump
                        // load.
                        Owner.pendingTask = env.CopyProject(Project);
                        // This is the same subscription as in the dump import, so each open adds
                        // one more.
                        env.Progress.Changed += Owner.RebindItem;
                        // As in ImportStateMachine, the start wait is skipped while restoring.
                        if (!Owner.isRestoring)
                        {
                            taskAwaiter = AwaiterFactory.ToTaskAwaiter(Owner.GetWorkflowTask());
                            if (!taskAwaiter.IsCompleted)
                            {
                                State = 0;
                                cachedAwaiter = taskAwaiter;
                                Builder.AwaitUnsafeOnCompleted(ref taskAwaiter, ref this);
                                return;
                            }
                            taskAwaiter.GetResult();
                        }
                    }
                    Owner.ShowOpenedProject(env);
                }
                catch (Exception exception)
                {
                    State = -2;
                    Builder.SetException(exception);
                    return;
                }
                State = -2;
                Builder.SetResult();
            }

            [DebuggerHidden]
            void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
            {
                Builder.SetStateMachine(stateMachine);
            }
        }

        /// <summary>
        /// The save the SaveAsync machine runs: the working copy committed to the project's local
        /// repository (ProjectSession's "save project"), not uploaded.
        /// </summary>
        private Task SaveProjectAsync()
        {
            // hostContext is cast at call time; if it is not a ProjectService, the cast throws
            // here, before any task exists.
            return ((ProjectService)hostContext).Progress.UploadDescriptionAsync(string.Empty, false);
        }

        /// <summary>
        /// The last steps of ShowProject for a project the machines above opened: the editor
        /// takes its session and presenter, the history panel its history.
        /// </summary>
        private void ShowOpenedProject(ProjectService env)
        {
            // env.Progress must not be null, since the next line reads its History.
            dockPanel.History = env.Progress;
            ((ListBrowserForm)dockState).SetHistory(env.Progress.History);
            // The panel gets its history before PopulateList. The editor is attached to whichever
            // presenter pendingTask last received.
            dockPanel.AttachTo(pendingTask);
            ((ListBrowserForm)dockState).PopulateList();
        }
    }
}

/*
 * Holds the resumable state machines behind the host form's asynchronous handlers: one runs the
 * export handler, one runs the load operation for a clicked control, and one fetches projects,
 * shows a picker dialog and opens the chosen project. Each MoveNext follows the same pattern. Any
 * state other than 0 starts the operation, and if it has not finished, MoveNext stores the
 * awaiter, sets state 0 and asks the builder to call it again once it completes. State 0 restores
 * the awaiter and continues. Finishing sets state -2 and passes either the result or the caught
 * exception to the builder.
 */
namespace App.DynamicBinding { using System; using System.Collections.Generic; using System.Linq; using System.Threading.Tasks; using System.Windows.Forms; using global::Docking.Contracts; using System.Runtime.CompilerServices; using AwaiterFactories; using AsyncVoidBuilders; using AsyncTaskBuilders; using ClickableControls; using ResultAwaiters; using ProjectSelection; using SollaBex.HttpApi.Projects;using SollaBex.Mod.Installer; using DocumentViewer; using LinkedTextControls; using Attachments; using CarReports; using global::Docking.Native; using Localization3;
public partial class AsyncSnapshotHost : HotkeyForm
{
    private partial struct ClickStateMachine : IAsyncStateMachine
    {
        /// <summary>
        /// Runs ExportAsync on the owner for the stored sender and completes the builder when that
        /// work ends, with or without an exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void IAsyncStateMachine.MoveNext()
        {
            // The state is copied before the try so the branch below can tell a first entry (any
            // value but 0) from a resumption after a suspended await (0).
            int currentState = State;
            try
            {
                ValueAwaiter<bool> awaiter;
                if (currentState != 0)
                {
                    // ExportAsync returns an object, which is run through ToResultTask and wrapped
                    // as a bool awaiter; the bool is never read after GetResult.
                    awaiter = AwaiterFactory.ToValueAwaiter<bool>(TaskExtensions2.TaskExtensions2.ToResultTask(InvokeOwnerHandler(Owner, sender), null));
                    if (!awaiter.IsCompleted)
                    {
                        // State 0 and the saved awaiter must be set before AwaitUnsafeOnCompleted,
                        // because the resumed MoveNext reads both fields to continue from the
                        // await.
                        State = 0;
                        savedAwaiter = awaiter;
                        Builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
                        return;
                    }
                }
                else
                {
                    // The saved awaiter is copied out and the field reset to default, so the
                    // struct no longer holds it; state -1 marks the machine as running again.
                    awaiter = savedAwaiter;
                    savedAwaiter = default(ValueAwaiter<bool>);
                    State = -1;
                }
                // GetResult rethrows any failure of the export, and the catch below hands it to
                // the builder instead of letting it escape MoveNext.
                awaiter.GetResult();
            }
            catch (System.Exception b)
            {
                // State -2 marks the machine as finished before the exception is reported, the
                // same final state the success path sets.
                State = -2;
                Builder.SetException(b);
                return;
            }
            State = -2;
            Builder.SetResult();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Diagnostics.DebuggerHidden]
        void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine param0)
        {
            // Passes the boxed machine to the builder, which uses it to resume this instance
            // later.
            Builder.SetStateMachine(param0);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object InvokeOwnerHandler(object a, object b)
        {
            // The first argument must be an AsyncSnapshotHost; any other type throws
            // InvalidCastException, which MoveNext's catch reports through the builder.
            return ((AsyncSnapshotHost)a).ExportAsync(b);
        }
    }
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    private struct AsyncEventStateMachine : IAsyncStateMachine
    {
        /// <summary>
        /// Keeps the pending awaiter between the suspension in state 0 and the next MoveNext call.
        /// </summary>
        private TaskAwaiter cachedResult;
        private object pendingState;
        public int state;
        public AsyncTaskBuilder builder;
        public AsyncSnapshotHost owner;
        public object sender;
        /// <summary>
        /// Set from sender with an "as" cast, so it is null when the sender does not implement
        /// IClickable; that null is still passed on to RunActionAsync.
        /// </summary>
        public IClickable senderControl;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void IAsyncStateMachine.MoveNext()
        {
            int currentState = state;
            try
            {
                TaskAwaiter awaiter;
                if (currentState != 0)
                {
                    senderControl = sender as IClickable;
                    // RunActionAsync gets the clicked control and the owner's LoadAsync as a
                    // delegate, and its returned object is turned into a TaskAwaiter through
                    // GetAwaiter.
                    awaiter = GetAwaiter(TaskExtensions2.TaskExtensions2.RunActionAsync(senderControl, new Func<Task>(owner.LoadAsync)));
                    if (!awaiter.IsCompleted)
                    {
                        state = 0;
                        cachedResult = awaiter;
                        builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
                        return;
                    }
                }
                else
                {
                    awaiter = cachedResult;
                    cachedResult = default(TaskAwaiter);
                    state = -1;
                }
                awaiter.GetResult();
            }
            catch (System.Exception b)
            {
                state = -2;
                builder.SetException(b);
                return;
            }
            state = -2;
            builder.SetResult();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Diagnostics.DebuggerHidden]
        void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine param0)
        {
            builder.SetStateMachine(param0);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static TaskAwaiter GetAwaiter(object a)
        {
            // Converts the untyped result of RunActionAsync into the TaskAwaiter that MoveNext
            // waits on.
            return AwaiterFactory.ToTaskAwaiter(a);
        }
    }
    /// <summary>
    /// Captures the picker dialog so both predicates read SelectedProjectId at the time they run,
    /// after the dialog has closed.
    /// </summary>
    private sealed class ProjectIdFilter
    {
        public ProjectPickerForm dialog;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool MatchesSelectedId(ProjectDto el)
        {
            return el.Id == dialog.SelectedProjectId;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool MatchesSelectedIdForFirst(ProjectDto el)
        {
            return el.Id == dialog.SelectedProjectId;
        }
    }
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    private struct LoadAsyncState : IAsyncStateMachine
    {
        /// <summary>
        /// Holds the project-fetch awaiter across the suspension in state 0.
        /// </summary>
        private ValueAwaiter<IEnumerable<ProjectDto>> cachedAwaiter;
        private object pendingState;
        public int state;
        public AsyncTaskBuilder builder;
        public AsyncSnapshotHost owner;
        public IEnumerable<ProjectDto> projects;
        public List<ProjectDto> projectList;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void IAsyncStateMachine.MoveNext()
        {
            int currentState = state;
            try
            {
                ValueAwaiter<IEnumerable<ProjectDto>> awaiter;
                if (currentState != 0)
                {
                    // The owner's hostContext is cast to ProjectService, so a context of any other
                    // type fails here and the builder receives the exception.
                    awaiter = AwaiterFactory.ToValueAwaiter<IEnumerable<ProjectDto>>(((ProjectService) owner.hostContext).GetProjectsAsync(true));
                    if (!awaiter.IsCompleted)
                    {
                        state = 0;
                        cachedAwaiter = awaiter;
                        builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
                        return;
                    }
                }
                else
                {
                    awaiter = cachedAwaiter;
                    cachedAwaiter = default(ValueAwaiter<IEnumerable<ProjectDto>>);
                    state = -1;
                }
                projects = awaiter.GetResult();
                // The fetched sequence is copied into a list once, so the dialog, Any and First
                // all see the same items and the source is enumerated only one time.
                projectList = Enumerable.ToList(projects);
                ProjectIdFilter filter = new ProjectIdFilter();
                filter.dialog = new ProjectPickerForm(projectList, (ProjectService) owner.hostContext);
                try
                {
                    // Every dialog result other than OK counts as cancelled, and then nothing is
                    // opened and no text is changed.
                    bool cancelled = ShowDialogResult(filter.dialog) != DialogResult.OK;
                    if (!cancelled)
                    {
                        // An id of 0 counts as no selection, and so does an id absent from the
                        // list. With ids 4 and 7, choosing 7 goes on, while 0 or 9 stop here.
                        bool notFound = filter.dialog.SelectedProjectId == 0
                            || !Enumerable.Any(projectList, new Func<ProjectDto, bool>(filter.MatchesSelectedId));
                        if (!notFound)
                        {
                            // First cannot fail to find a match, because Any has just confirmed
                            // one exists for the same id.
                            ProjectDto selected = Enumerable.First(projectList, new Func<ProjectDto, bool>(filter.MatchesSelectedIdForFirst));
                            InvokeOpenProject(owner, owner.hostContext, selected);
                            // Follows dockPanel's model through storage, the left attachment and
                            // the editor to a ControlGroup, then sets its text to string 20340,
                            // the id, then string 20378. For id 7 the id is written as "7".
                            SetText(GetSource(GetItems(GetStorage(GetCurrentSelection(owner.dockPanel)))), ConcatText(StringTable.GetFormatName(20340), (object) filter.dialog.SelectedProjectId, StringTable.GetFormatName(20378)));
                        }
                    }
                }
                finally
                {
                    // The finally block disposes the dialog even when opening the project or
                    // setting the text throws.
                    if (filter.dialog != null)
                    {
                        DisposeResource(filter.dialog);
                    }
                }
            }
            catch (System.Exception b)
            {
                state = -2;
                builder.SetException(b);
                return;
            }
            state = -2;
            builder.SetResult();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Diagnostics.DebuggerHidden]
        void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine param0)
        {
            builder.SetStateMachine(param0);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Windows.Forms.DialogResult ShowDialogResult(object a)
        {
            // ShowDialog shows the form modally and returns only once it is closed.
            return ((Form)a).ShowDialog();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InvokeOpenProject(object a, object b, object c)
        {
            ((AsyncSnapshotHost)a).ShowProject((ProjectService)b, (ProjectDto)c);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentSelection(object a)
        {
            // Each of these accessors casts its argument to one concrete type, so a different
            // object anywhere along the chain throws InvalidCastException.
            return ((DocumentPresenter)a).Model;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetStorage(object a)
        {
            return ((MapDocumentNode)a).Storage;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetItems(object a)
        {
            return ((AttachableBehavior)a).GetLeftAttachment();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSource(object a)
        {
            return ((CarReportController)a).GetEditor();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatText(object a, object b, object c)
        {
            // string.Concat over objects writes a null argument as an empty string rather than
            // throwing.
            return string.Concat(a, b, c);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetText(object a, object b)
        {
            ((ControlGroup)a).Text = (System.String) b;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposeResource(object a)
        {
            ((System.IDisposable)a).Dispose();
        }
    }
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    private partial struct ProjectActionStateMachine : IAsyncStateMachine
    {
        private TaskAwaiter cachedAwaiter;
        private object pendingState;
        public int State;
        /// <summary>
        /// This machine is driven by an AsyncVoidBuilder, unlike the AsyncTaskBuilder used by the
        /// machines above.
        /// </summary>
        public AsyncVoidBuilder Builder;
        public AsyncSnapshotHost Owner;
        /// <summary>
        /// These fields carry the service and project that the machine's work needs once it runs.
        /// </summary>
        public ProjectService env;
        public ProjectDto Project;
    }
}
}

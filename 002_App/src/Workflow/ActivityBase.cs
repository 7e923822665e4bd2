/*
 * Defines an abstract activity that runs its own Execute step and then starts each child in its
 * collection. In Sequential mode it waits on each child in turn; in Parallel mode it starts them
 * all and waits at the end. State moves Ready → Running → Completed or Failed, and a
 * ManualResetEvent is reset on entering Running and set again on completion or failure, so other
 * code can block on it. Start releases resources first, requires Ready, then calls Prepare and
 * Run, and reports to the scheduler when one was given. The internal static helpers cast object
 * arguments and forward to instance members.
 */
namespace Workflow {
	#region Using Directives
	using System;
	using System.Runtime.CompilerServices;
	using System.Threading;
	using Core.Observation;
	#endregion
	
	public abstract partial class ActivityBase : Activity {
		#region Static Fields
		/// <summary>
		/// Shared by all instances and incremented once per construction; the count is appended to
		/// the default name, so the third activity built gets a name ending in "3".
		/// </summary>
		static int instanceCount  = 0;
		#endregion
		
		#region Fields
		/// <summary>
		/// Holds the exception passed to OnFailed, read by ThrowIfFaulted through GetFailure;
		/// ReleaseResources clears it.
		/// </summary>
		object failure;
		/// <summary>
		/// In Parallel mode, decides whether children are checked for failure after all have been
		/// waited on.
		/// </summary>
		bool isReady;
		/// <summary>
		/// Set by Start and may be null, in which case Prepare, OnCompleted and OnFailed skip
		/// notification.
		/// </summary>
		object scheduler;
		object name;
		/// <summary>
		/// Created signaled; Prepare resets it and OnCompleted or OnFailed sets it again.
		/// </summary>
		object doneEvent;
		/// <summary>
		/// RunChildren passes this value as the wait timeout in milliseconds; the default -1 makes
		/// WaitOne wait without limit.
		/// </summary>
		int index;
		ChildCollections.ChildCollection children;
		/// <summary>
		/// Checked before each child is started; only ReleaseResources clears it.
		/// </summary>
		bool stopRequested;
		ActivityState state  = ActivityState.Ready;
		/// <summary>
		/// Chooses how RunChildren runs the children, either Sequential or Parallel.
		/// </summary>
		ActivityOutcome outcome;
		/// <summary>
		/// Can be assigned only once unless it is first cleared to null (see the Parent setter).
		/// </summary>
		object parent;
		#endregion
		
		#region Constructors
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActivityBase() {
			EnsureInitialized();
			stopRequested = false;
			state = ActivityState.Ready;
			index = -1;
			outcome = ActivityOutcome.Sequential;
			isReady = true;
			// Starts signaled, so the activity's handle is not left in the reset state before its
			// first run.
			doneEvent = new System.Threading.ManualResetEvent(true);
			ResetOf(this);
			instanceCount++;
			// Default name is a localized prefix followed by the instance count.
			Name = (string)ConcatStrings(Localization3.StringTable.GetFormatName(210308), instanceCount.ToString());
			children = new ChildCollections.ChildCollection(this);
		}
		#endregion
		
		#region Abstract Methods
		protected abstract void Execute();
		#endregion
		
		#region Internal Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void ReleaseResources() {
			// Refuses to reset a running activity, so a second Start during a run throws here,
			// before Start's own state check.
			if (state == ActivityState.Running) throw new ToggleModels.ToggleFlags();
			// Clears the last failure and returns to Ready, setting the event so nothing blocks on
			// a reset activity.
			failure = null;
			state = ActivityState.Ready;
			((System.Threading.EventWaitHandle)doneEvent).Set();
			stopRequested = false;
		}
		#endregion
		
		#region Protected Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void RunChildren() {
			// Becomes true only if the whole try body succeeds; completion is reported outside the
			// catch, so an exception thrown from OnCompleted is not turned into a failure.
			bool written = false;
			try {
				// Runs the activity's own step before any child; if it throws, no child is
				// started.
				InvokeExecute(this);
				for (int i = 0; i < GetChildCount(GetChildren()); i++) {
					// The stop flag is seen only between child starts, and throwing sends control
					// to the catch, which marks this activity Failed.
					if (stopRequested)
						throw new FlagModels.ConstantFlags();
					BeginChild(GetChildAt(GetChildren(), i), scheduler);
					// Sequential mode waits on each child and checks it right away, so the first
					// failed child stops the remaining ones from starting.
					if (GetOutcome() == ActivityOutcome.Sequential) {
						WaitChild(GetChildAt(GetChildren(), i), GetIndex());
						CheckChildFault(GetChildAt(GetChildren(), i));
					}
				}
				// Parallel mode has already started every child in the loop; here it waits on them
				// in index order and checks them only if GetIsReady is true.
				if (GetOutcome() == ActivityOutcome.Parallel) {
					WaitAllChildren(GetChildren(), GetIndex());
					if (GetIsReady())
						ValidateAllChildren(GetChildren());
				}
				written = true;
			} catch (System.Exception ex) {
				// Any exception, whether from Execute, a child fault, a wait timeout or a stop
				// request, marks this activity Failed.
				NotifyFailed(this, ex);
			}
			if (written)
				NotifyCompleted(this);
		}
		#endregion
		
		#region Static Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		static ActivityBase() {
			Diagnostics2.Bootstrapper.Initialize();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void WaitForChildren(object activities, int timeout) {
			// Each child gets the full timeout, so with 3 children and a timeout of 100 the total
			// wait can reach about 300 ms.
			for (int i = 0; i < GetChildCount(activities); i++) {
				WaitChild(GetChildAt(activities, i), timeout);
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void WaitOnHandle(object activity, int timeout) {
			// Waiting on an activity that was never started throws, while Completed or Failed
			// activities return at once without waiting.
			if (GetStateOf(activity) == ActivityState.Ready)
				throw new FaultBase.BaseFault(Localization3.StringTable.GetFormatName(210330));
			if (GetStateOf(activity) != ActivityState.Running)
				return;
			bool waitSucceeded = TimedWait(GetWaitHandleOf(activity), timeout, false);
			
			// WaitOne returns false when the timeout expires before the event is set, and that
			// case throws.
			if (waitSucceeded == false) {
				throw new StateModels.StateFlags();
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ValidateChildren(object activities) {
			// Stops at the first child in Failed state, because ThrowIfFaulted throws for it.
			for (int i = 0; i < GetChildCount(activities); i++) {
				CheckChildFault(GetChildAt(activities, i));
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ThrowIfFaulted(object activity) {
			// Wraps the failed activity's name and its stored exception in a single exception.
			if (GetStateOf(activity) == ActivityState.Failed) throw new Support.Common.MiscHelpers((string)GetNameOf(activity), (System.Exception)GetFailureOf(activity));
		}
		#endregion
		
		#region Public Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RequestStop() {
			// Only sets a flag: Execute and children that are already running continue, and the
			// flag takes effect before the next child in RunChildren starts.
			stopRequested = true;
		}
		#endregion
		
		#region Protected Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void Run() {
			// Default run path; subclasses can override it and so replace the child handling.
			RunChildren();
		}
		/// <summary>
		/// The event is reset before the state becomes Running, so a waiter that sees Running finds
		/// the handle unsignaled; the scheduler is then told the activity started.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void Prepare() {
			((System.Threading.EventWaitHandle)doneEvent).Reset();
			state = ActivityState.Running;
			if (scheduler == null)
				return;
			EnterWith(scheduler, this);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void OnCompleted() {
			// State is set before the event, so a waiter woken by the event reads Completed.
			state = ActivityState.Completed;
			((System.Threading.EventWaitHandle)doneEvent).Set();
			if (scheduler == null)
				return;
			CompleteWith(scheduler, this);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void OnFailed(System.Exception e) {
			// The exception is stored before the event is set, so a check made right after the
			// wait can retrieve it.
			state = ActivityState.Failed;
			failure = e;
			((System.Threading.EventWaitHandle)doneEvent).Set();
			if (scheduler == null)
				return;
			FaultWith(scheduler, this, failure);
		}
		#endregion
		
		#region Public Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Start(ActivityScheduler responseWriter) {
			// Resetting first lets a Completed or Failed activity be started again.
			ReleaseOf(this);
			if (state != ActivityState.Ready)
				throw new ToggleModels.ToggleFlags();
			// Stored before Prepare so that the start, finish and failure notifications all reach
			// this scheduler.
			scheduler = responseWriter;
			try {
				PrepareOf(this);
				RunOf(this);
			} catch (System.Exception e) {
				// RunChildren catches its own exceptions, so this mostly receives failures from
				// Prepare, the scheduler's OnStarted or an overridden Run.
				NotifyFailed(this, e);
			}
		}
		#endregion
		
		#region Protected Properties
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual System.Threading.WaitHandle GetWaitHandle() {
			return (System.Threading.WaitHandle)doneEvent;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public System.Exception GetFailure() {
			return (System.Exception)failure;
		}
		#endregion
		
		#region Properties
		public string Name {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return (string)name;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				name = value;
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetIndex() {
			return index;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetIndex(int value) {
			index = value;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool GetIsReady() {
			return  isReady;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetIsReady(bool value) {
			isReady = value;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActivityOutcome GetOutcome() {
			return  outcome;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetOutcome(ActivityOutcome value) {
			outcome = value;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ChildCollections.ChildCollection GetChildren() {
			return (ChildCollections.ChildCollection)children;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActivityState GetState() {
			return  state;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetPath() {
			string s;
			// Only the immediate parent's Name is used: child B of parent A, itself under R, gets
			// the path of A's name, the separator string, then B.
			if (Parent == null) {
				s = Name;
			} else {
				s = ((string)ConcatPath (((string)Parent.Name), ((string)Localization3.StringTable.GetFormatName(210436)), Name));
			}
			return  s;
		}
		
		public Activity Parent {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				return (Activity)parent;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set {
				// Clearing to null is always allowed, but replacing one non-null parent with
				// another throws.
				if (parent != null && value != null) throw new FaultBase.BaseFault(((string)Localization3.StringTable.GetFormatName(210374)));
				parent = value;
			}
		}
		#endregion
		
		#region Private Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void EnsureInitialized() {
			Diagnostics2.Bootstrapper.Initialize();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool SignalEvent(object waitEvent) {
			return ((System.Threading.EventWaitHandle)waitEvent).Set();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ResetEvent(object waitEvent) {
			return ((System.Threading.EventWaitHandle)waitEvent).Reset();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InvokeExecute(object activity) {
			((ActivityBase)activity).Execute();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetChildAt(object activities, int position) {
			return ((ChildCollections.ChildCollection)activities)[position];
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetChildCount(object activities) {
			return ((ChildCollections.ChildCollection)activities).Count;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void BeginChild(object activity, object activityScheduler) {
			((Activity)activity).Start((ActivityScheduler)activityScheduler);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WaitChild(object activity, int timeout) {
			WaitOnHandle(activity, timeout);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CheckChildFault(object activity) {
			ThrowIfFaulted(activity);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WaitAllChildren(object activities, int timeout) {
			WaitForChildren(activities, timeout);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ValidateAllChildren(object activities) {
			ValidateChildren(activities);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void NotifyFailed(object activity, object error) {
			((ActivityBase)activity).OnFailed((System.Exception)error);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void NotifyCompleted(object activity) {
			((ActivityBase)activity).OnCompleted();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static ActivityState GetStateOf(object activity) {
			return ((Activity)activity).GetState();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetWaitHandleOf(object activity) {
			return ((Activity)activity).GetWaitHandle();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool TimedWait(object handle, int timeout, bool exitContext) {
			// Returns false on timeout; exitContext is passed as false by WaitOnHandle.
			return ((System.Threading.WaitHandle)handle).WaitOne(timeout, exitContext);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetNameOf(object activity) {
			return ((Activity)activity).Name;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFailureOf(object activity) {
			return ((Activity)activity).GetFailure();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void EnterWith(object activityScheduler, object activity) {
			((ActivityScheduler)activityScheduler).OnStarted((Activity)activity);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CompleteWith(object activityScheduler, object activity) {
			((ActivityScheduler)activityScheduler).OnFinished((Activity)activity);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void FaultWith(object activityScheduler, object activity, object error) {
			((ActivityScheduler)activityScheduler).OnFailed((Activity)activity, (System.Exception)error);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ReleaseOf(object activity) {
			((ActivityBase)activity).ReleaseResources();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void PrepareOf(object activity) {
			((ActivityBase)activity).Prepare();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RunOf(object activity) {
			((ActivityBase)activity).Run();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatPath(object first, object second, object third) {
			// C# string concatenation treats a null operand as empty.
			return (string)first + (string)second + (string)third;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object first, object second) {
			return (string)first + (string)second;
		}
		internal static void ResetOf(object a) { }
		#endregion
	}
}

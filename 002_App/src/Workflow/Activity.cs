namespace Workflow
{
	using System;
	using System.Threading;

	/// <summary>
	/// A workflow step as its children, its scheduler and its event arguments see it
	/// (implemented by ActivityBase).
	/// </summary>
	public interface Activity
	{
		string Name { get; }
		Activity Parent { get; set; }
		void Start(Core.Observation.ActivityScheduler scheduler);
		ActivityState GetState();
		WaitHandle GetWaitHandle();
		Exception GetFailure();
	}

	public enum ActivityState
	{
		Ready,
		Running,
		Completed,
		Failed
	}

	/// <summary>How an activity runs its children: one after another, or all started at once.</summary>
	public enum ActivityOutcome
	{
		Sequential,
		Parallel
	}
}

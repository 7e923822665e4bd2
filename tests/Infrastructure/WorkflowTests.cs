using System;
using System.Collections.Generic;
using System.Threading;
using AsyncInvocation;
using Bootstrap;
using Core.Observation;
using Workflow;
using Xunit;

namespace Tests.Infrastructure
{
	public class WorkflowTests
	{
		/// <summary>Records what the activities report, in order.</summary>
		private sealed class Journal : ActivityScheduler
		{
			/// <summary>
			/// Each add takes the lock because parallel children report from pool threads.
			/// </summary>
			public readonly List<string> Lines = new List<string>();

			public void OnStarted(Activity activity) { lock (Lines) Lines.Add("start " + activity.Name); }

			public void OnFinished(Activity activity) { lock (Lines) Lines.Add("done " + activity.Name); }

			public void OnFailed(Activity activity, Exception exception) { lock (Lines) Lines.Add("failed " + activity.Name + ": " + exception.GetType().Name); }
		}

		private sealed class Step : ActivityBase
		{
			private readonly List<string> log;
			private readonly Action action;

			public Step(string name, List<string> log, Action action = null)
			{
				Name = name;
				this.log = log;
				this.action = action;
			}

			protected override void Execute()
			{
				// The same list and lock as the journal, so "run" lines fall in one order with the
				// start and done lines.
				lock (log) log.Add("run " + Name);
				action?.Invoke();
			}
		}

		private sealed class Work : AsyncDelegateOperation
		{
			private readonly List<string> log;

			public Work(string name, List<string> log)
			{
				Name = name;
				this.log = log;
			}

			protected override void DoWork()
			{
				// The sleep keeps the work running long enough that the parent has to wait for it.
				Thread.Sleep(50);
				lock (log) log.Add("work " + Name + " on pool " + Thread.CurrentThread.IsThreadPoolThread);
			}
		}

		[Fact]
		public void SequentialChildrenRunInOrderAndReport()
		{
			var journal = new Journal();
			var root = new BootstrapComponent { Name = "root" };
			root.GetChildren().Add(new Step("a", journal.Lines));
			root.GetChildren().Add(new Step("b", journal.Lines));

			root.Start(journal);

			Assert.Equal(ActivityState.Completed, root.GetState());
			// The parent starts before its first child and is done only after its last child is
			// done.
			Assert.Equal(new[] { "start root", "start a", "run a", "done a", "start b", "run b", "done b", "done root" }, journal.Lines);
			// A child's path is its parent's name, the separator from the string table, then its
			// own name.
			Assert.Equal("root" + Localization3.StringTable.GetFormatName(210436) + "b", ((ActivityBase)root.GetChildren()[1]).GetPath());
		}

		[Fact]
		public void FailingChildFailsItsParentAndStopsTheRest()
		{
			var journal = new Journal();
			var root = new BootstrapComponent { Name = "root" };
			var bad = new Step("bad", journal.Lines, () => throw new InvalidOperationException());
			root.GetChildren().Add(bad);
			root.GetChildren().Add(new Step("never", journal.Lines));

			root.Start(journal);

			Assert.Equal(ActivityState.Failed, bad.GetState());
			Assert.Equal(ActivityState.Failed, root.GetState());
			// The failure is wrapped: the wrapper's message is the failing child's name and its
			// inner exception is the original one.
			var wrapped = Assert.IsType<Support.Common.MiscHelpers>(root.GetFailure());
			Assert.Equal("bad", wrapped.Message);
			Assert.IsType<InvalidOperationException>(wrapped.InnerException);
			Assert.DoesNotContain("run never", journal.Lines);
			// The parent's failure is reported last, after the child's.
			Assert.Equal("failed root: MiscHelpers", journal.Lines[journal.Lines.Count - 1]);
		}

		[Fact]
		public void StopRequestStopsBeforeTheNextChild()
		{
			var journal = new Journal();
			var root = new BootstrapComponent { Name = "root" };
			// The stop is requested from inside child a. Child a still finishes, and the request
			// is acted on before b starts, ending the parent as Failed.
			root.GetChildren().Add(new Step("a", journal.Lines, root.RequestStop));
			root.GetChildren().Add(new Step("b", journal.Lines));

			root.Start(journal);

			Assert.Equal(ActivityState.Failed, root.GetState());
			Assert.IsType<FlagModels.ConstantFlags>(root.GetFailure());
			Assert.Contains("done a", journal.Lines);
			Assert.DoesNotContain("run b", journal.Lines);
		}

		[Fact]
		public void DelegateOperationsWorkOnThePoolAndParallelParentWaitsForBoth()
		{
			var journal = new Journal();
			var root = new BootstrapComponent { Name = "root" };
			root.SetOutcome(ActivityOutcome.Parallel);
			var first = new Work("x", journal.Lines);
			// This step belongs to the operation, so it runs only after x's DoWork.
			first.GetChildren().Add(new Step("after x", journal.Lines));
			root.GetChildren().Add(first);
			root.GetChildren().Add(new Work("y", journal.Lines));

			root.Start(journal);

			Assert.Equal(ActivityState.Completed, root.GetState());
			Assert.Equal(ActivityState.Completed, first.GetState());
			Assert.Contains("work x on pool True", journal.Lines);
			Assert.Contains("work y on pool True", journal.Lines);
			// The children of a delegate operation run after its work is done.
			Assert.True(journal.Lines.IndexOf("run after x") > journal.Lines.IndexOf("work x on pool True"));
			// The parent ends after both children's work; a child's own "done" may be reported after
			// its handle wakes the parent.
			int rootDone = journal.Lines.IndexOf("done root");
			Assert.True(rootDone > journal.Lines.IndexOf("run after x") && rootDone > journal.Lines.IndexOf("work y on pool True"));
		}

		[Fact]
		public void AFinishedActivityRunsAgainAndAnUnstartedOneCannotBeAwaited()
		{
			var root = new BootstrapComponent();
			root.Start(new Journal());
			// A completed activity is made ready again by Start itself (ReleaseResources).
			root.Start(new Journal());
			Assert.Equal(ActivityState.Completed, root.GetState());
			// Waiting on an activity that was never started throws instead of blocking.
			Assert.Throws<FaultBase.BaseFault>(() => ActivityBase.WaitOnHandle(new BootstrapComponent(), 0));
		}
	}
}

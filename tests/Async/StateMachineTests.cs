using System;
using System.Threading.Tasks;
using AsyncTimers;
using Xunit;

namespace Tests.Async
{
	public class StateMachineTests
	{
		[Fact]
		public async Task WhenAnyCompletesWithTheTaskThatFinishes()
		{
			var pending = new TaskCompletionSource<int>();
			// With its only task still pending, WhenAny must not have completed yet.
			var any = TaskDelay.WhenAny(new[] { pending.Task });
			Assert.False(any.IsCompleted);

			pending.SetResult(42);

			// WhenAny gives back the finished task itself, not the task's value.
			Assert.Same(pending.Task, await any);
			Assert.Equal(42, await pending.Task);
		}

		[Fact]
		public async Task WhenAnyFaultsWhenTheAwaitedTaskThrows()
		{
			var pending = new TaskCompletionSource<int>();
			var any = TaskDelay.WhenAny(new[] { pending.Task });

			pending.SetException(new InvalidOperationException("broken"));

			await Assert.ThrowsAsync<InvalidOperationException>(() => any);
		}
	}
}

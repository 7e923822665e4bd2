using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace AsyncTaskBuilders
{
	/// <summary>
	/// Builder of the hand-written state machines that return a Task: a thin wrapper of
	/// AsyncTaskMethodBuilder under the member names its callers use.
	/// </summary>
	public struct AsyncTaskBuilder
	{
		/// <summary>
		/// Not readonly on purpose: the inner builder is a mutable struct, and a readonly field
		/// would make every call below act on a defensive copy.
		/// </summary>
		private AsyncTaskMethodBuilder inner;

		public static AsyncTaskBuilder Create()
		{
			return new AsyncTaskBuilder { inner = AsyncTaskMethodBuilder.Create() };
		}

		/// <summary>
		/// Runs the state machine's first MoveNext on the calling thread, before any await yields.
		/// </summary>
		public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
		{
			inner.Start(ref stateMachine);
		}

		/// <summary>
		/// Same call as Start; each renamed member below mirrors the one above it, and both reach
		/// the one inner builder.
		/// </summary>
		public void yE0Udyk21js<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
		{
			inner.Start(ref stateMachine);
		}

		public Task GetTask()
		{
			return inner.Task;
		}

		public Task iuKUd23xTf5()
		{
			return inner.Task;
		}

		public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
			where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
		{
			inner.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
		}

		public void GdtUdIeYnEm<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
			where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
		{
			inner.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
		}

		public void SetResult()
		{
			inner.SetResult();
		}

		public void TGQUdGgsJv0()
		{
			inner.SetResult();
		}

		public void SetException(Exception exception)
		{
			inner.SetException(exception);
		}

		public void WFeUdjfRP60(Exception exception)
		{
			inner.SetException(exception);
		}

		public void SetStateMachine(IAsyncStateMachine stateMachine)
		{
			inner.SetStateMachine(stateMachine);
		}

		public void P2dUdXpPaup(IAsyncStateMachine stateMachine)
		{
			inner.SetStateMachine(stateMachine);
		}
	}
}

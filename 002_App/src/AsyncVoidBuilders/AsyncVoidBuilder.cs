using System;
using System.Runtime.CompilerServices;

namespace AsyncVoidBuilders
{
	/// <summary>
	/// Builder of the hand-written state machines that return nothing: a thin wrapper of
	/// AsyncVoidMethodBuilder under the member names its callers use.
	/// </summary>
	public struct AsyncVoidBuilder
	{
		/// <summary>
		/// Not readonly on purpose: a readonly field would make every call below act on a defensive
		/// copy of this mutable struct.
		/// </summary>
		private AsyncVoidMethodBuilder inner;

		/// <summary>
		/// Captures the current synchronization context, which later completion and failures are
		/// posted to.
		/// </summary>
		public static AsyncVoidBuilder Create()
		{
			return new AsyncVoidBuilder { inner = AsyncVoidMethodBuilder.Create() };
		}

		/// <summary>
		/// Same as Create; each renamed member below mirrors the one above it.
		/// </summary>
		public static AsyncVoidBuilder hC8UxEVHfMG()
		{
			return Create();
		}

		public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
		{
			inner.Start(ref stateMachine);
		}

		public void HfMUxKLqeFG<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
		{
			inner.Start(ref stateMachine);
		}

		public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
			where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
		{
			inner.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
		}

		public void hAMUxtcbd4O<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
			where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
		{
			inner.AwaitUnsafeOnCompleted(ref awaiter, ref stateMachine);
		}

		public void SetResult()
		{
			inner.SetResult();
		}

		public void CWyUxkcgrlP()
		{
			inner.SetResult();
		}

		/// <summary>
		/// With no task to carry it, the exception is rethrown on the captured synchronization
		/// context or on the thread pool.
		/// </summary>
		public void SetException(Exception exception)
		{
			inner.SetException(exception);
		}

		public void er2Ux3t68yn(Exception exception)
		{
			inner.SetException(exception);
		}

		public void SetStateMachine(IAsyncStateMachine stateMachine)
		{
			inner.SetStateMachine(stateMachine);
		}

		public void smoUxDgE1as(IAsyncStateMachine stateMachine)
		{
			inner.SetStateMachine(stateMachine);
		}
	}
}

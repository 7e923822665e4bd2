using System;
using System.Runtime.CompilerServices;

namespace ResultAwaiters
{
	/// <summary>
	/// Awaiter of a task with a result: a thin wrapper of TaskAwaiter under the member names its
	/// callers use.
	/// </summary>
	public struct ValueAwaiter<T> : ICriticalNotifyCompletion
	{
		private TaskAwaiter<T> inner;

		public ValueAwaiter(TaskAwaiter<T> awaiter)
		{
			inner = awaiter;
		}

		public bool IsCompleted
		{
			get { return inner.IsCompleted; }
		}

		public bool h0gUxGuUUPy()
		{
			return inner.IsCompleted;
		}

		public T GetResult()
		{
			return inner.GetResult();
		}

		public T SQlUxXpw5hn()
		{
			return inner.GetResult();
		}

		public void OnCompleted(Action continuation)
		{
			inner.OnCompleted(continuation);
		}

		public void UnsafeOnCompleted(Action continuation)
		{
			inner.UnsafeOnCompleted(continuation);
		}
	}
}

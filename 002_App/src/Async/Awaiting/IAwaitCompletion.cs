/*
 * Adds to ICompletionSource one method that takes a continuation delegate, in the shape of the
 * awaiter pattern's UnsafeOnCompleted.
 */
using Async.Completion;
using System;
namespace Async.Awaiting
{
	public interface IAwaitCompletion : ICompletionSource
	{
		void UnsafeOnCompleted(Action continuation);
	}
}

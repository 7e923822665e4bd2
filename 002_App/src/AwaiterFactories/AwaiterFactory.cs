using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ResultAwaiters;

namespace AwaiterFactories
{
	/// <summary>
	/// Gives the awaiters that the hand-written state machines wait on.
	/// </summary>
	public static class AwaiterFactory
	{
		public static ValueAwaiter<T> ToValueAwaiter<T>(object task)
		{
			return new ValueAwaiter<T>(((Task<T>)task).GetAwaiter());
		}

		public static TaskAwaiter ToTaskAwaiter(object task)
		{
			return ((Task)task).GetAwaiter();
		}
	}
}

using System;
using System.Runtime.CompilerServices;

namespace StateMachineAttributes
{
	/// <summary>
	/// Marks a method whose body starts the given hand-written state machine.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, Inherited = false)]
	public sealed class AsyncStateMachineAttribute : StateMachineAttribute
	{
		public AsyncStateMachineAttribute(Type stateMachineType) : base(stateMachineType)
		{
		}
	}
}

using System;
using System.Runtime.CompilerServices;

namespace Kot427Cgqa51E0TBWf9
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

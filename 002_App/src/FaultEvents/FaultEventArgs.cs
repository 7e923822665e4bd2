/*
 * Event arguments that wrap an exception given at construction and hand it back through GetFault.
 */
using System;
using System.Runtime.CompilerServices;

namespace FaultEvents
{
	public class FaultEventArgs : EventArgs
	{
		private object fault;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public FaultEventArgs(Exception exception)
		{
			fault = exception;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Exception GetFault()
		{
			return (Exception)fault;
		}
	}
}

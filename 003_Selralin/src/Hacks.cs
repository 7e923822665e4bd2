/*
 * Reports the managed ID of whichever thread calls its one static helper.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Selralin
{
	public static class Hacks
	{
		public static int GetManagedThreadId()
		{
			// Each call reads the current thread, so results differ between calling threads.
			return Thread.CurrentThread.ManagedThreadId;
		}
	}
}

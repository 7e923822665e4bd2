/*
 * A model-view binding type whose static ProcessItem casts its arguments to a page cache and event
 * arguments and returns what AddPage returns. Arguments of other types throw InvalidCastException
 * at the cast.
 */
using System.Runtime.CompilerServices;
using PageCaching;
using Bindings2;

namespace Grid.Dispatch
{
	public class ItemProcessor : ModelViewBinding
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void EnsureInitialized()
		{
			global::Diagnostics2.Bootstrapper.Initialize();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ProcessItem(object cache, object args)
		{
			return ((PageCache)cache).AddPage((global::IEventArgs)args);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool AlwaysTrue()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool AlwaysFalse()
		{
			return false;
		}
	}
}

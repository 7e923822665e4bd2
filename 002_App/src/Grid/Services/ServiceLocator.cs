/*
 * A grid cell whose static helpers forward to a page cache and return the cache's result.
 * GetService looks up a page by type, Resolve removes a page for the given event arguments, and
 * Process adds one. ToType turns a runtime type handle into its Type.
 */
using System;
using System.Runtime.CompilerServices;
using PageCaching;
using GridModel;

namespace Grid.Services
{
	public partial class ServiceLocator : GridCell
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ServiceLocator()
			: this((object)null)
		{
			EnsureInitialized();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void EnsureInitialized()
		{
			global::Diagnostics2.Bootstrapper.Initialize();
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

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static global::System.Type ToType(global::System.RuntimeTypeHandle handle)
		{
			global::System.Type typeFromHandle = global::System.Type.GetTypeFromHandle(handle);
			return typeFromHandle;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetService(object cache, Type pageType)
		{
			return ((PageCache)cache).FindPage(pageType);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Resolve(object cache, object args)
		{
			return ((PageCache)cache).RemovePage((global::IEventArgs)args);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Process(object cache, object args)
		{
			return ((PageCache)cache).AddPage((global::IEventArgs)args);
		}
	}
}

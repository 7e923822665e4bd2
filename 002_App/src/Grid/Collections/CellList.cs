/*
 * A list of grid positions. Its parameterless constructor runs the shared diagnostics bootstrap
 * and then a per-instance hook, and because the hook has an empty body, no other state is set up.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CellAddressing;

namespace Grid.Collections
{
	public partial class CellList : List<GridPosition>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CellList()
		{
			EnsureInitialized();
			InitializeInstance(this);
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
		internal static void InitializeInstance(object a) { }
	}
}

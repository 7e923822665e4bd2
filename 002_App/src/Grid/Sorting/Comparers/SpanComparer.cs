/*
 * Orders text ranges by the row of their start position only.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CellAddressing;
using RangeModel;

namespace Grid.Sorting.Comparers
{
	public partial class SpanComparer : IComparer<TextRange>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int Compare(TextRange x, TextRange y)
		{
			int rowX = x.Start.GetRow();
			int rowY = y.Start.GetRow();
			// Ranges that start on the same row compare equal whatever their columns or ends, so
			// an unstable sort such as List.Sort may reorder them.
			if (rowX == rowY)
			{
				return 0;
			}

			// Equality is already handled here, so this works as strict less-than: start rows 3
			// and 5 give -1, and rows 5 and 3 give 1.
			if (rowX <= rowY)
			{
				return -1;
			}

			return 1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public SpanComparer()
		{
			EnsureInitialized();
			InitializeInstance(this);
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
		internal static void EnsureInitialized()
		{
			global::Diagnostics2.Bootstrapper.Initialize();
		}
		internal static void InitializeInstance(object a) { }
	}
}

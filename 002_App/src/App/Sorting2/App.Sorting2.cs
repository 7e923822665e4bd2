/*
 * Pairs a sort direction with an optional IComparer.
 */
namespace App.Sorting2
{
	using CellAddressing;
	using SortingTypes;
	using System.Collections;
	using System.Runtime.CompilerServices;

	public struct SortSpec
	{
		#region sortKey
		public SortDirection sortKey;
		#endregion

		#region comparer
		public IComparer comparer;
		#endregion

		#region SortSpec
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SortSpec(SortDirection a)
		{
			Diagnostics2.Bootstrapper.Initialize();
			sortKey = a;
			// With only a direction given, the comparer is left null.
			comparer = default(IComparer);
		}
		#endregion

		/// <summary>
		/// Unlike the one-argument constructor, this one does not run Bootstrapper.Initialize.
		/// </summary>
		public SortSpec(SortDirection a, IComparer b)
		{
			sortKey = a;
			comparer = b;
		}
	}
}

/*
 * Holds a partial IComparer whose constructor runs the diagnostics bootstrapper and then registers
 * itself, plus static helpers for comparing and unwrapping grid item values.
 */
namespace App.Comparison2 {
	public partial class SortKeyComparer : System.Collections.IComparer {
		public SortKeyComparer() : base() {
			InitializeRuntime();
			RegisterInstance(this);
		}

		/// <summary>
		/// Throws InvalidCastException when a is not IComparable.
		/// </summary>
		internal static int CompareValues( object a, object b ) => ((System.IComparable)a).CompareTo(b);

		internal static object UnwrapValue( object a ) => ((GridItems.GridItem)a).Value;

		internal static bool ReturnTrue() => true;

		internal static bool ReturnFalse() => false;

		internal static void InitializeRuntime() {
			Diagnostics2.Bootstrapper.Initialize();
		}
		internal static void RegisterInstance(object a) { }
	}
}

namespace App.Comparison2 {
	public partial class SortKeyComparer {
		/// <summary>
		/// Orders two cells by their values: no cell or no value first, then by the first value's
		/// own ordering.
		/// </summary>
		public int Compare(object x, object y) {
			if (ReferenceEquals(x, y)) {
				return 0;
			}
			if (x == null) {
				return -1;
			}
			if (y == null) {
				return 1;
			}
			object first = UnwrapValue(x);
			object second = UnwrapValue(y);
			if (first == null) {
				return second == null ? 0 : -1;
			}
			if (second == null) {
				return 1;
			}
			return CompareValues(first, second);
		}
	}
}

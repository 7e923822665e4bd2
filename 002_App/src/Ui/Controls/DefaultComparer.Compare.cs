using System;

namespace Comparers
{
    public partial class DefaultComparer
    {
        /// <summary>
        /// Nulls first; comparable values by their own ordering, others by their text.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (x == null)
            {
                return y == null ? 0 : -1;
            }
            if (y == null)
            {
                return 1;
            }
            if (x is IComparable)
            {
                return CompareValues(x, y);
            }
            return CompareStrings(x.ToString(), y.ToString());
        }
    }
}

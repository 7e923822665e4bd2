using Filters.Rules;

namespace App.Filters
{
    /// <summary>
    /// Filter that accepts every item.
    /// </summary>
    public class AcceptAllFilter : Filter
    {
        /// <summary>
        /// Matches: accepts any item.
        /// </summary>
        /// <param name="item">item to test</param>
        /// <returns>always true</returns>
        public virtual bool Matches(object item)
        {
            // Ignores the item, so null is accepted too.
            return true;
        }
        /// <summary>
        /// AcceptAllFilter constructor
        /// </summary>
        public AcceptAllFilter() { }
    }
}

/*
 * Combines filters with logical AND, so an object passes only when every contained filter matches
 * it.
 */
using System.Collections.Generic;
using Filters.Rules;
using CompositeFilters;

namespace AllFilters
{
    public class AllFilter: CompositeFilter
    {
        public AllFilter(List<Filter> filters)
            :base(filters)
        {
        }

        public override bool Evaluate(object obj)
        {
            Filter filter;
            foreach (var item in this.Filters)
            {
                filter = item;
                // Stops at the first rejecting filter, so later filters are not called.
                if (filter.Matches(obj) == false)
                {
                    return false;
                }
            }
            return true;
        }
    }
}

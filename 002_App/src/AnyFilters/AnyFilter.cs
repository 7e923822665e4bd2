/*
 * Combines filters with logical OR, so an object passes when at least one contained filter matches
 * it.
 */
using System.Collections.Generic;
using Filters.Rules;
using CompositeFilters;

namespace AnyFilters
{
    public class AnyFilter: CompositeFilter
    {
        public AnyFilter(List<Filter> filters)
            :base(filters)
        {
        }

        public override bool Evaluate(object obj)
        {
            Filter filter;
            foreach (var item in this.Filters)
            {
                filter = item;
                // Stops at the first matching filter.
                if (filter.Matches(obj))
                {
                    return true;
                }
            }
            return false;
        }
    }

}

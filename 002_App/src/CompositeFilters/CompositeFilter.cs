/*
 * Base for filters built from a list of child filters: Matches checks that the list is non-null
 * and non-empty, then defers to the subclass's Evaluate to combine the children.
 */
using System.Collections.Generic;
using Filters.Rules;

namespace CompositeFilters
{
    public abstract class CompositeFilter: Filter
    {
        private IList<Filter> filters;
        public abstract bool Evaluate(
            object obj);

        public CompositeFilter()
        {
            this.Filters = new List<Filter>();
        }

        public CompositeFilter(IEnumerable<Filter> filters)
        {
            this.Filters = new List<Filters.Rules.Filter>();
            foreach (var item in filters)
            {
                // Null entries are dropped so Evaluate can call Matches on each item without a
                // null check.
                if (item != null)
                    this.Filters.Add(item);
            }
        }

        public IList<Filter>Filters
        {
            get => filters;
            set => filters = value;
        }

        public virtual bool Matches(object obj)
        {
            if (
            
            this.Filters != null
            &&this.Filters.Count!=0
            
            )
            {
                return this.Evaluate(obj);
            }
            // A null or empty list matches every object.
            return true;
        }
    }
}

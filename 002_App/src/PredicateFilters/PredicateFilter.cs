/*
 * Wraps a predicate delegate as a filter; a null predicate makes Matches accept every object.
 */
using System;
using Filters.Rules;

namespace PredicateFilters
{
    public class PredicateFilter: Filter
    {
        private Predicate<object> predicate;
        public PredicateFilter(Predicate<object> predicate)
        {
            this.MatchPredicate = predicate;
        }

        protected Predicate<object> MatchPredicate { get => predicate; set => predicate = value; }
        public virtual bool Matches(object obj)
        {
            // The short-circuit keeps a null delegate from being invoked.
            return this.MatchPredicate == null|| this.MatchPredicate(obj);
        }
    }

}

/*
 * Tests an object by reading a value from it through the selector and checking that value against
 * a copied list of allowed values; a non-string collection passes if any element is allowed.
 */
using App.Grid;
using Filters.Rules;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace SelectorFilters
{
    public class SelectorFilter : Filter
    {
        private RowValueGetter predicate;
        private IList scopes;

        public SelectorFilter(
            RowValueGetter selector
            , ICollection allowedValues
            )
        {
            this.Selector = selector;
            // Copying into an ArrayList keeps later changes to the caller's collection out of the
            // filter.
            this.AllowedValues = new System.Collections.ArrayList(allowedValues);
        }

        public virtual RowValueGetter Selector
        {
            get => predicate;
            set => predicate = value;
        }

        public virtual IList AllowedValues
        {
            get => scopes;
            set => scopes = value;
        }

        public virtual bool Matches(object obj)
        {
            object value;
            IEnumerable values;
            if (this.Selector != null && this.AllowedValues != null && this.AllowedValues.Count != 0)
            {
                value = this.Selector(obj);
                values = value as IEnumerable;
                // Strings are IEnumerable, so they are excluded here and looked up whole: "ab" is
                // checked as "ab", not as 'a' and 'b'.
                if (value is string == false && values != null)
                {
                    foreach (object item in values)
                    {
                        if (this.ContainsValue(item))
                        {
                            return true;
                        }
                    }
                    return false;
                }
                return this.ContainsValue(value);
            }
            // A missing selector or an empty allowed list rejects every object, unlike the
            // composite filters.
            return false;
        }

        protected virtual bool ContainsValue(object obj)
        {
            return this.AllowedValues.Contains(obj);
        }
    }

}

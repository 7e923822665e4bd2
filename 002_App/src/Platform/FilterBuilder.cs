using System;
using Columns;
using Filters.Rules;
using PredicateFilters;

namespace Platform
{
    /// <summary>Builds the filters the search boxes put on an object list.</summary>
    public static class FilterBuilder
    {
        /// <summary>
        /// A filter keeping the rows where the text of some column holds one of the texts,
        /// ignoring case. An empty text is held by every row.
        /// </summary>
        public static Filter Contains(ObjectListView listView, string[] texts)
        {
            return new PredicateFilter(row => RowContains(listView, row, texts));
        }

        public static Filter TextMatch(ObjectListView listView, string[] texts)
        {
            return Contains(listView, texts);
        }

        private static bool RowContains(ObjectListView listView, object row, string[] texts)
        {
            foreach (string text in texts)
            {
                if (string.IsNullOrEmpty(text))
                    return true;
                foreach (object header in listView.Columns)
                {
                    ListColumn column = header as ListColumn;
                    if (column != null && column.GetStringValue(row).IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0)
                        return true;
                }
            }
            return false;
        }
    }
}

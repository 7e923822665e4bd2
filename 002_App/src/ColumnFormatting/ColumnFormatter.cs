/*
 * Turns a column's cell values into grouping keys and builds each group's title. GetValue reads a
 * row's value through Column, and CreateRecordSource wraps that reader in a selector filter over a
 * list of items. FormatCluster asks the column for a group title, falls back to shared static
 * texts, then adds the group's count. Column must be set before any value or title is read.
 */
using System;
using System.Collections;

namespace ColumnFormatting
{
    public class ColumnFormatter : Columns.FormatterBase
    {
        public static string DefaultText;
        public static string FallbackText;

        public static string NullDisplay { get; set; }
        public static string ErrorFormat { get; set; }

        public Columns.ListColumn Column { get; set; }
        public string FormatPattern { get; set; }
        public string DefaultFormat { get; set; }

        static ColumnFormatter()
        {
            // Bootstrapping runs before the string table is read, and the instance constructor
            // repeats the call.
            WarmUp();
            DefaultText = Localization3.StringTable.GetFormatName(177914);
            FallbackText = Localization3.StringTable.GetFormatName(177930);
            NullDisplay = Localization3.StringTable.GetFormatName(177948);
            ErrorFormat = Localization3.StringTable.GetFormatName(177980);
        }

        public ColumnFormatter()
        {
            WarmUp();
            // The static texts are copied once per instance, so later changes to them leave
            // existing formatters unchanged.
            FormatPattern = NullDisplay;
            DefaultFormat = ErrorFormat;
        }

        public virtual object GetValue(object value)
        {
            return Column.GetCellValue(value);
        }

        public virtual ClusterRecord CreateClusterKey(object value)
        {
            return new ClusterKeyValue(value);
        }

        public virtual string FormatCluster(ClusterRecord record)
        {
            // The cast throws if the column returns a non-string title. A null title gets
            // DefaultText, and if that is also null or empty, FallbackText is used.
            string text = (string)Column.GetGroupTitle(record.ClusterKey);

            if (text == null)
            {
                text = DefaultText;
            }

            if (string.IsNullOrEmpty(text))
            {
                text = FallbackText;
            }

            return FormatWithPattern(record, text);
        }

        public virtual Filters.Rules.Filter CreateRecordSource(IList items)
        {
            return new SelectorFilters.SelectorFilter(new App.Grid.RowValueGetter(GetValue), (ICollection)items);
        }

        protected virtual string FormatWithPattern(ClusterRecord record, string text)
        {
            string format = null;
            string result = null;

            // A single-item group uses FormatPattern and any other count uses DefaultFormat. In
            // the format, {0} is the title and {1} the count, so "{0} ({1})" with title Red and 3
            // items gives "Red (3)".
            if (record.Count == 1)
            {
                format = FormatPattern;
            }
            else
            {
                format = DefaultFormat;
            }

            if (string.IsNullOrEmpty(format))
            {
                result = text;
            }
            else
            {
                result = string.Format(format, text, record.Count);
            }

            return result;
        }

        internal static void WarmUp()
        {
            Diagnostics2.Bootstrapper.Initialize();
        }
    }
}
